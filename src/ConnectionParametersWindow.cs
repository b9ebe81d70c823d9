/*
 * Edits a Modbus device's connection settings in a WPF user control and keeps a companion
 * DeviceSetup panel in step. SetDevice fills the text boxes and mode radios from a Device and then
 * applies them at once. The mode radio handlers write the mode straight onto the device and switch
 * which fields are visible. Apply parses the IP, the port and the hex slave address, checks the
 * address for RTU and ASCII, then passes the device to the parent notification and to
 * MainWindow.ConfigFile. The address box is checked three times with different rules: while
 * typing, on leaving focus and on Apply.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace ModbusMaster
{
    public partial class ConnectionParametersWindow : UserControl, IUserControlInvoke
    {
        #region Variables

        MainWindow ParentMainWindow;

        /// <summary>
        /// Receives the edited device each time Apply gets past the address check.
        /// </summary>
        IUserControlNotification _ParentWindow;
        /// <summary>
        /// Set only by SetDevice and shared with the caller. Apply and the mode handlers use it
        /// without a null check, so SetDevice has to run before them.
        /// </summary>
        Device _Device;
        /// <summary>
        /// Companion panel: its address box and mode radios copy this form, and this form's mode
        /// enables or disables its group boxes.
        /// </summary>
        DeviceSetup deviceSetup;
        #endregion

        #region Constructor

        public ConnectionParametersWindow(MainWindow _ParentMainWindow, DeviceSetup _deviceSetup, IUserControlNotification ParentWindow)
        {
            // InitializeComponent runs before deviceSetup is assigned, so any handler that fires
            // during it sees deviceSetup as null; see the TextChanged handler.
            InitializeComponent();
            _ParentWindow = ParentWindow;
            deviceSetup = _deviceSetup;
            ParentMainWindow = _ParentMainWindow;
        }
        #endregion 

        #region Methods

        /// <summary>
        /// Loads a device into the form, selects the matching mode radio, then applies it; an
        /// unknown mode falls back to RTU.
        /// </summary>
        public void SetDevice(Device SettedDevice)
        {
            // The form edits the caller's Device object itself.
            _Device =SettedDevice;
            textBoxTCPPort.Text = _Device.TCPPort.ToString();
            textBoxIPAddress.Text = _Device.IPAddress.ToString();
            // X2 writes two uppercase hex digits, e.g. address 10 becomes "0A", which is the form
            // the hex parsers below read back.
            textBoxModbusAddress.Text = _Device.ModbusAddress.ToString("X2");
            switch (_Device.ModbusMode)
            {
                case (Device.ModbusModes.RTU):
                    radioButtonRtu.IsChecked = true;
                    radioButtonAscii.IsChecked = false;
                    radioButtonModbusTCP.IsChecked = false;
                    // Hidden rather than Collapsed keeps the layout space of the IP and port
                    // fields while they are not shown.
                    textBoxIPAddress.Visibility = Visibility.Hidden;
                    textBoxTCPPort.Visibility = Visibility.Hidden;
                    labelIPAddress.Visibility = Visibility.Hidden;
                    labelTCPPort.Visibility = Visibility.Hidden;
                    break;
                case (Device.ModbusModes.ASCII):
                    radioButtonRtu.IsChecked = false;
                    radioButtonAscii.IsChecked = true;
                    radioButtonModbusTCP.IsChecked = false;
                    textBoxIPAddress.Visibility = Visibility.Hidden;
                    textBoxTCPPort.Visibility = Visibility.Hidden;
                    labelIPAddress.Visibility = Visibility.Hidden;
                    labelTCPPort.Visibility = Visibility.Hidden;
                    break;
                case (Device.ModbusModes.MODBUSTCP):
                    radioButtonRtu.IsChecked = false;
                    radioButtonAscii.IsChecked = false;
                    radioButtonModbusTCP.IsChecked = true;
                    textBoxIPAddress.Visibility = Visibility.Visible;
                    textBoxTCPPort.Visibility = Visibility.Visible;
                    labelIPAddress.Visibility = Visibility.Visible;
                    labelTCPPort.Visibility = Visibility.Visible;
                    break;
                default:
                    radioButtonRtu.IsChecked = true;
                    radioButtonAscii.IsChecked = false;
                    radioButtonModbusTCP.IsChecked = false;
                    textBoxIPAddress.Visibility = Visibility.Hidden;
                    textBoxTCPPort.Visibility = Visibility.Hidden;
                    labelIPAddress.Visibility = Visibility.Hidden;
                    labelTCPPort.Visibility = Visibility.Hidden;
                    break;

            }
            // Apply runs after the radios are set, so the address check uses the device's mode.
            buttonApply_Click(null, null);
        }
        public void SetValues(string Values)
        {
        }

        public void SetValues(string Values, int RegisterIndex)
        {
        }

        #endregion 

        #region EventHandlers

        /// <summary>
        /// Commits the form to the device. The IP and port are parsed and written before the
        /// address is checked, and their parse failures are swallowed. A bad IP or port therefore
        /// keeps the device's previous value, while a rejected address still leaves a newly parsed
        /// IP and port on the device.
        /// </summary>
        private void buttonApply_Click(object sender, RoutedEventArgs e)
        {        
            try
            {
                _Device.IPAddress = System.Net.IPAddress.Parse(textBoxIPAddress.Text);
            }
        
            catch (Exception)
            {              
            }

            try
            {
                _Device.TCPPort = Int32.Parse(textBoxTCPPort.Text);
            }
          
            catch (Exception)
            {
            }

                // For RTU and ASCII the address must be one or two hex digits worth 1 to 247. Any
                // breach throws into the catch below, which shows the message and returns before
                // the device is passed on.
                try
                {
                    if (radioButtonAscii.IsChecked == true || radioButtonRtu.IsChecked == true)
                    {
                        // A third digit would allow values up to FFF, so the length is capped
                        // before parsing.
                        if (textBoxModbusAddress.Text.Length > 2)
                        { throw new Exception(); }
                        int MBAddress = 0; 
                        if (textBoxModbusAddress.Text.Length > 0)
                        {
                            // Builds the value from hex digits, most significant first. For
                            // example, "F7" gives 15, then 15*16+7 = 247, which passes, while "F8"
                            // gives 248 and is rejected.
                            for (int i = 0; i < textBoxModbusAddress.Text.Length; i++)
                            {
                                if (textBoxModbusAddress.Text[i] >= '0' && textBoxModbusAddress.Text[i] <= '9')
                                {
                                    MBAddress *= 16;
                                    MBAddress += textBoxModbusAddress.Text[i] - '0';
                                }
                                else if (textBoxModbusAddress.Text[i] >= 'A' && textBoxModbusAddress.Text[i] <= 'F')
                                {
                                    MBAddress *= 16;
                                    MBAddress += textBoxModbusAddress.Text[i] - 'A' + 10;
                                }
                                else if (textBoxModbusAddress.Text[i] >= 'a' && textBoxModbusAddress.Text[i] <= 'f')
                                {
                                    MBAddress *= 16;
                                    MBAddress += textBoxModbusAddress.Text[i] - 'a' + 10;
                                }
                                else
                                    throw new Exception();
                            }
                            if (MBAddress > 247||MBAddress==0)
                            { throw new Exception(); }
                        }
                        else
                        { throw new Exception(); }
                        
                    }

                }
                catch
                {
                    MessageBox.Show("Modbus address has to be in 01 - F7 range!");
                    return;
                }
            try
            {
                // In TCP mode the address is not checked. Text that Convert cannot read as a hex
                // byte, such as "100" (worth 256), is swallowed and the old address stays.
                _Device.ModbusAddress = Convert.ToByte(textBoxModbusAddress.Text, 16);
            }
          
            catch (Exception)
            {
            }
            // The device goes first to the parent notification, then to the static ConfigFile
            // call, with the other arguments passed as null and false.
            _ParentWindow.SetCommunicationDeviceParameters(_Device);
            MainWindow.ConfigFile(null,_Device,false,null);
        }

        /// <summary>
        /// Each mode handler writes its mode onto the device, shows the fields that mode uses and
        /// syncs the DeviceSetup panel.
        /// </summary>
        private void radioButtonRtu_Checked(object sender, RoutedEventArgs e)
        {
            _Device.ModbusMode = Device.ModbusModes.RTU;
            textBoxIPAddress.Visibility = Visibility.Hidden;
            textBoxTCPPort.Visibility = Visibility.Hidden;
            labelIPAddress.Visibility = Visibility.Hidden;
            labelTCPPort.Visibility = Visibility.Hidden;
            // Serial modes re-enable the parameters group but do not touch the register-set group,
            // which the TCP handler disables.
            deviceSetup.groupBoxChangeParameters.IsEnabled = true;
            labelModbusAddress.Visibility = Visibility.Visible;
            textBoxModbusAddress.Visibility = Visibility.Visible;
            // Copies the choice onto the panel's RTU radio; the TCP handler sets no panel radio.
            deviceSetup.rbChangeRTU.IsChecked = true;
        }

        private void radioButtonAscii_Checked(object sender, RoutedEventArgs e)
        {
            _Device.ModbusMode = Device.ModbusModes.ASCII;
            textBoxIPAddress.Visibility = Visibility.Hidden;
            textBoxTCPPort.Visibility = Visibility.Hidden;
            labelIPAddress.Visibility = Visibility.Hidden;
            labelTCPPort.Visibility = Visibility.Hidden;
            deviceSetup.groupBoxChangeParameters.IsEnabled = true;
            labelModbusAddress.Visibility = Visibility.Visible;
            textBoxModbusAddress.Visibility = Visibility.Visible;
            deviceSetup.rbChangeASCII.IsChecked = true;
        }

        private void radioButtonModbusTCP_Checked(object sender, RoutedEventArgs e)
        {
            _Device.ModbusMode = Device.ModbusModes.MODBUSTCP;
            textBoxIPAddress.Visibility = Visibility.Visible;
            textBoxTCPPort.Visibility = Visibility.Visible;
            labelIPAddress.Visibility = Visibility.Visible;
            labelTCPPort.Visibility = Visibility.Visible;
            labelModbusAddress.Visibility = Visibility.Hidden;
            textBoxModbusAddress.Visibility = Visibility.Hidden;
            // TCP hides the slave address and disables both panel groups.
            deviceSetup.groupBoxChangeParameters.IsEnabled = false;
            deviceSetup.groupBoxChangeRegisterSet.IsEnabled = false;
        }

        /// <summary>
        /// Live check while typing, looser than Apply: empty text and 0 pass, so a partial entry is
        /// not flagged. More than two characters, a non-hex character or a value above 247 shows
        /// the message and skips the copy into the panel. The typed text itself is left unchanged.
        /// </summary>
        private void textBoxModbusAddress_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Guards against the event firing before the radio fields have been assigned.
                if (radioButtonRtu != null)
                {
                    try
                    {
                        if (radioButtonAscii.IsChecked == true || radioButtonRtu.IsChecked == true)
                        {
                            if (textBoxModbusAddress.Text.Length > 2)
                            { throw new Exception(); }
                            int MBAddress = 0;
                            if (textBoxModbusAddress.Text.Length > 0)
                            {
                                for (int i = 0; i < textBoxModbusAddress.Text.Length; i++)
                                {
                                    if (textBoxModbusAddress.Text[i] >= '0' && textBoxModbusAddress.Text[i] <= '9')
                                    {
                                        MBAddress *= 16;
                                        MBAddress += textBoxModbusAddress.Text[i] - '0';
                                    }
                                    else if (textBoxModbusAddress.Text[i] >= 'A' && textBoxModbusAddress.Text[i] <= 'F')
                                    {
                                        MBAddress *= 16;
                                        MBAddress += textBoxModbusAddress.Text[i] - 'A' + 10;
                                    }
                                    else if (textBoxModbusAddress.Text[i] >= 'a' && textBoxModbusAddress.Text[i] <= 'f')
                                    {
                                        MBAddress *= 16;
                                        MBAddress += textBoxModbusAddress.Text[i] - 'a' + 10;
                                    }
                                    else
                                        throw new Exception();
                                }
                                if (MBAddress > 247)
                                { throw new Exception(); }
                            }
                         
                        }

                    }
                    catch
                    {
                        MessageBox.Show("Modbus address has to be in 01 - F7 range!");
                        return;
                    }
                }
                // Copies the text into the panel. If this runs during InitializeComponent,
                // deviceSetup is still null, and the NullReferenceException is caught below and
                // ignored.
                deviceSetup.txtBoxChangeModbusAddress.Text = textBoxModbusAddress.Text;
            }
            catch(NullReferenceException) { }
        }

        /// <summary>
        /// Focus-leave check: only non-hex characters and a value of zero are rejected. Empty text
        /// passes, and the length and the upper bound are left to the typing and Apply checks.
        /// </summary>
        private void textBoxModbusAddress_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                if (radioButtonAscii.IsChecked == true || radioButtonRtu.IsChecked == true)
                {
                    int MBAddress = 0;
                    if (textBoxModbusAddress.Text.Length > 0)
                    {
                        for (int i = 0; i < textBoxModbusAddress.Text.Length; i++)
                        {
                            if (textBoxModbusAddress.Text[i] >= '0' && textBoxModbusAddress.Text[i] <= '9')
                            {
                                MBAddress *= 16;
                                MBAddress += textBoxModbusAddress.Text[i] - '0';
                            }
                            else if (textBoxModbusAddress.Text[i] >= 'A' && textBoxModbusAddress.Text[i] <= 'F')
                            {
                                MBAddress *= 16;
                                MBAddress += textBoxModbusAddress.Text[i] - 'A' + 10;
                            }
                            else if (textBoxModbusAddress.Text[i] >= 'a' && textBoxModbusAddress.Text[i] <= 'f')
                            {
                                MBAddress *= 16;
                                MBAddress += textBoxModbusAddress.Text[i] - 'a' + 10;
                            }
                            else
                                throw new Exception();
                        }
                        if (MBAddress == 0)
                        { throw new Exception(); }
                    }


                }
            }
            catch
            {
                MessageBox.Show("Modbus address has to be in 01 - F7 range!");
                textBoxModbusAddress.Select(0,textBoxModbusAddress.Text.Length);
                // Handling the preview event cancels the focus change, so the box keeps focus with
                // its text selected until the entry is corrected.
                e.Handled = true;
            }
        }

        #endregion

    }
}
