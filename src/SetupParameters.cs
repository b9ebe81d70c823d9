/*
 * Holds the serial port name and baud rate, with no checks on either value.
 */
namespace ModbusMaster
{
    public class SetupParameters
    {
        private string _COMPortName;

        public SetupParameters()
        {
        }

        public string COMPortName
        {
            get { return _COMPortName; }
            set { _COMPortName = value; }
        }

        private int _COMBaudRate;

        public int COMBaudRate
        {
            get { return _COMBaudRate; }
            set { _COMBaudRate = value; }
        }
    }
}
