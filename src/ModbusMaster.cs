/*
 * Sets the two-way contract between pages and their parent window: the parent pushes a device and
 * readings into a page through IUserControlInvoke, and pages call back through
 * IUserControlNotification to change serial settings or to request queries.
 */
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;

namespace ModbusMaster
{
    /// <summary>
    /// Interface for GUI control
    /// </summary>
    public interface IUserControlInvoke
    {
        void SetDevice(Device SettedDevice);

        void SetValues(string Values);

        void SetValues(string Values, int RegisterIndex);
    }

    public interface IUserControlNotification
    {
        void SetSerialCOMPortParameters(string PortName, int BaudRate);

        void SetCommunicationDeviceParameters(Device SettedDevice);

        void QueryDevice(Device _MeasDevice, int CurrentGroup);
    }
}
