/*
 * Serial port settings page. It fills the baud-rate and port lists and applies the port saved in
 * the config file when there is one. When Apply is pressed, it passes the chosen port and rate to
 * the parent window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;
using System.Xml.Serialization;

namespace ModbusMaster
{
    /// <summary>
    /// Interaction logic for SerialSetup.xaml
    /// </summary>
    public partial class SerialSetup : UserControl
    {
        private IUserControlNotification _ParentWindow;
        private SetupParameters _AppSetupParameters;

        public SerialSetup(IUserControlNotification ParentWindow, SetupParameters AppSetupParameters)
        {
            InitializeComponent();
            _ParentWindow = ParentWindow;
            _AppSetupParameters = AppSetupParameters;
            InitializeUserInterface();
        }

        private void buttonApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If nothing is selected (for example, when no ports were found) or the rate is
                // not numeric, the call throws and is ignored, so nothing is passed on.
                _ParentWindow.SetSerialCOMPortParameters(comboBoxCOMName.SelectedItem.ToString(),
                int.Parse(comboBoxBaudrate.SelectedItem.ToString()));
            }
            catch
            {

            }
        }

        /// <summary>
        /// Bubble sort by length first and then by String.Compare, so numbered names sort by
        /// number: COM10, COM2, COM1 becomes COM1, COM2, COM10. Passes repeat until one makes no
        /// swap.
        /// </summary>
        private void Sort(ref string[] arr)
        {
            bool isSortStopped = false;
            string mem;
            do
            {
                isSortStopped = true;
                for (int i = 0; i < arr.Length - 1; i++)
                {
                    if (arr[i].Length > arr[i + 1].Length ||
                       (arr[i].Length == arr[i + 1].Length &&
                       String.Compare(arr[i], arr[i + 1]) > 0))
                    {
                        mem = arr[i];
                        arr[i] = arr[i + 1];
                        arr[i + 1] = mem;
                        isSortStopped = false;
                    }
                }
            } while (!isSortStopped);
        }
        private void InitializeUserInterface()
        {
            comboBoxBaudrate.Items.Add("300");
            comboBoxBaudrate.Items.Add("600");
            comboBoxBaudrate.Items.Add("1200");
            comboBoxBaudrate.Items.Add("2400");
            comboBoxBaudrate.Items.Add("4800");
            comboBoxBaudrate.Items.Add("9600");
            comboBoxBaudrate.Items.Add("19200");
            comboBoxBaudrate.Items.Add("38400");
            comboBoxBaudrate.Items.Add("57600");
            comboBoxBaudrate.Items.Add("115200");
            // 300 baud stays selected unless the config file gives another rate.
            comboBoxBaudrate.SelectedIndex = 0;

            string[] portnames = SerialPort.GetPortNames();
            Sort(ref portnames);
            foreach (string port in portnames)
            {
                comboBoxCOMName.Items.Add(port);
            }
            comboBoxCOMName.SelectedIndex = 0;

            // Saved settings override the defaults and are applied at once, without waiting for
            // Apply.
            SerialPort configPort = MainWindow.GetComPortFromConfigFile();
            if (configPort != null)
            {
                comboBoxCOMName.Text = configPort.PortName;
                comboBoxBaudrate.Text = configPort.BaudRate.ToString();
                buttonApply_Click(null, null);
            }
        }
    }
}
