/*
 * Provides the device setup panel: writing communication parameters, resetting counters, switching
 * the register set and flashing new firmware over the serial port. btnApplyChanges_Click builds a
 * Preset Multiple Registers payload whose register address and layout depend on the device's
 * MBRegisters map. A background thread then sends it through MainWindow's serial helpers, or over
 * a fresh TCP connection, and updates _Device.MBRegisters after a register set change. The
 * firmware path checks the file name and Intel HEX syntax, writes a start command, and hands off
 * to ReadFileThread. ReadFileThread parses the file record by record and feeds hex characters to
 * WriteInStream. Each 256-character block is framed by SendMessage and acknowledged through
 * StartReadThread; these threads share WritePosition, TotalBytes, SentAddress, Answer,
 * SomethingWasRead and Count, and upgradeStep decides which frame format SendMessage and
 * WriteInStream use.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using System.Net;

namespace ModbusMaster
{
    /// <summary>
    /// Interaction logic for DeviceSetup.xaml
    /// </summary>
    public partial class DeviceSetup : UserControl, IUserControlInvoke
    {
        /// <summary>
        /// Owner window; its _COMPort, ReceivedBytes/ReceivedData, send helpers and navigation
        /// controls are used directly here.
        /// </summary>
        private MainWindow ParentMainWindow;
        /// <summary>
        /// Callback target; QueryRegisterSet asks it to re-query the device.
        /// </summary>
        private IUserControlNotification _ParentWindow;
        /// <summary>
        /// Holds the full file path chosen in the dialog. btnStartUpgrade_Click briefly overwrites
        /// it with the bare file name to validate it, then reloads the full path from the text box
        /// before opening the file.
        /// </summary>
        string path = "";
        /// <summary>
        /// Device being configured; its MBRegisters map decides which register address and payload
        /// layout each button writes.
        /// </summary>
        private Device _Device;
        /// <summary>
        /// Address written as four uppercase hex ASCII digits into each data frame. Init resets it
        /// to 0x1800, and it grows by 128 after each block that is actually sent, because a block
        /// holds 256 hex characters, which is 128 bytes. For example, after the first sent block it
        /// is 0x1880.
        /// </summary>
        private long SentAddress = 0x1800;
        /// <summary>
        /// Staging buffer for one outgoing block. Only indices 0 to 255 are used, because
        /// WriteInStream flushes the block when WritePosition reaches 256.
        /// </summary>
        private byte[] MessageArray = new byte[600];
        /// <summary>
        /// Next free index in MessageArray. The write thread resets it to 0 after each flush, and
        /// the ResetDevice step forces it to 255.
        /// </summary>
        private int WritePosition;
        /// <summary>
        /// Number of characters staged since Init. The end-of-file padding loops fill with 'F'
        /// until this reaches 16384 characters, which is 64 blocks or 8192 bytes.
        /// </summary>
        private int TotalBytes;
        /// <summary>
        /// Reply framing state for StartReadThread. A value of 0 means bytes go into Answer (after
        /// STX). ETX sets it to 1, and the third byte after ETX makes it 4, which triggers
        /// evaluation of Answer. Any value above 1 means STX starts a new frame. It starts at 2 so
        /// the first STX is accepted.
        /// </summary>
        private int Count = 2;
        /// <summary>
        /// Text received between STX and ETX. Each read thread clears it when it starts; only "OK"
        /// and "RES" are recognised.
        /// </summary>
        private string Answer = "";
        /// <summary>
        /// Runs the whole upgrade state machine, so the UI thread returns right after starting it.
        /// </summary>
        private Thread ReadFileThread;
        /// <summary>
        /// Sends one 256-character block. WriteInStream joins it at once, so it runs synchronously
        /// with the caller.
        /// </summary>
        private Thread WriteThread;
        /// <summary>
        /// Most recent reply listener. The write thread joins it to wait for up to three seconds
        /// for an answer.
        /// </summary>
        private Thread ReadThread;
        /// <summary>
        /// Set by the read thread when an "OK" or "RES" frame arrives. It is cleared before each
        /// block's retry loop, and while it is true a new read thread exits without reading.
        /// </summary>
        private bool SomethingWasRead;
        /// <summary>
        /// Incremented once per flushed block, whether the block was sent or skipped.
        /// </summary>
        private byte MessageIndex;
        
        /// <summary>
        /// States of ReadFileThread's loop, in order Init, SendData, ResetDevice, Finished. A "RES"
        /// reply from the device sends the loop back to Init.
        /// </summary>
        private enum UpgradeStep : int
        {
            Init=1,
            SendData,
            ResetDevice,
            Finished
        }
        /// <summary>
        /// Field-by-field position within one Intel HEX record. The parser advances with
        /// SequenceStep++, so the declaration order must match the record layout.
        /// </summary>
        private enum IntelSequence : int
        { 
            RecordMark,
            Length,
            LoadAddress,
            RecordType,
            DataBytes,
            Checksum
        }
        /// <summary>
        /// When true, SelectCurrentRegisterSet leaves cbChangeRegisterSet alone, so a choice the
        /// user is making is not replaced by the device's current map. Selection changes and
        /// GotFocus set it; LostFocus and every apply click clear it.
        /// </summary>
        private bool _skipUpdateComboboxChangeRegisterSet;
        /// <summary>
        /// Written by the write thread and read by ReadFileThread's loop; volatile makes each read
        /// see the latest write.
        /// </summary>
        private volatile bool ErrorCommunicatingWithDevice;
        /// <summary>
        /// This event is set if device init command was sent during firmware upgrade,
        /// we have to wait for device power off command after which init command can be set.
        /// </summary>
        private ManualResetEvent initUpgradeEvent = new ManualResetEvent(false);
        /// <summary>
        /// Read by SendMessage and WriteInStream on other threads to choose between data framing,
        /// reset framing and the forced flush.
        /// </summary>
        private UpgradeStep upgradeStep;
        /// <summary>
        /// This semaphore serializes communication with device during firmware upgrade.
        /// After all records from hex file have been sent, upgrade will finish and communication will 
        /// work normally
        /// </summary>
        private Semaphore upgradeMutex = new Semaphore(1, 1); 

        /// <summary>
        /// Keeps both parents. The main window is used for port access; the notification interface
        /// is used for queries.
        /// </summary>
        public DeviceSetup(MainWindow _ParentMainWindow,IUserControlNotification ParentWindow)
        {
            InitializeComponent();
            _ParentWindow = ParentWindow;
            ParentMainWindow = _ParentMainWindow;
        }
        /// <summary>
        /// Restores the full ten-rate baud list, selects the application's current COM baud rate,
        /// and disables register set changes with the first entry selected until
        /// EnableRegSetChanging is called.
        /// </summary>
        public void SetDevice(Device SettedDevice)
        {
            _Device = SettedDevice;
            cbChangeBaudRate.Items.Clear();
            cbChangeBaudRate.Items.Add("300");
            cbChangeBaudRate.Items.Add("600");
            cbChangeBaudRate.Items.Add("1200");
            cbChangeBaudRate.Items.Add("2400");
            cbChangeBaudRate.Items.Add("4800");
            cbChangeBaudRate.Items.Add("9600");
            cbChangeBaudRate.Items.Add("19200");
            cbChangeBaudRate.Items.Add("38400");
            cbChangeBaudRate.Items.Add("57600");
            cbChangeBaudRate.Items.Add("115200");
            cbChangeBaudRate.Text = MainWindow._AppSetupParameters.COMBaudRate.ToString();
            groupBoxChangeRegisterSet.IsEnabled = false;
            cbChangeRegisterSet.SelectedIndex = 0;
        }
        /// <summary>
        /// Update the allowed communication modes. Currently,
        /// just the EC_40A has a reduced set of allowed communication modes.
        /// </summary>
        /// <param name="instrType"></param>
        public void UpdateSupportedModbusModes(Device.InstrumentType instrType)
        {
            if (instrType == Device.InstrumentType.EC_1Ph_40A)
            {
                rbChangeASCII.Visibility = Visibility.Collapsed;
                rbChangeRTU.Visibility = Visibility.Collapsed;
                lblChangeParametersModbusMode.Visibility = Visibility.Collapsed;
            }
            else
            {
                rbChangeASCII.Visibility = Visibility.Visible;
                rbChangeRTU.Visibility = Visibility.Visible;
                lblChangeParametersModbusMode.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Update the allowed baudrates. Currently,
        /// just the EC_40A has a reduced set of allowed communication modes.
        /// </summary>
        /// <param name="instrType"></param>
        public void UpdateSupportedBaudrates(Device.InstrumentType instrType)
        {
            // The order of the items matters. btnApplyChanges_Click sends SelectedIndex+1 for the
            // full list but SelectedIndex+4 for the single-phase 40A maps, so 2400 encodes as 4 in
            // both lists (full list index 3 + 1, reduced list index 0 + 4).
            cbChangeBaudRate.Items.Clear();
            if (instrType == Device.InstrumentType.EC_1Ph_40A)
            {
                cbChangeBaudRate.Items.Add("2400");
                cbChangeBaudRate.Items.Add("4800");
                cbChangeBaudRate.Items.Add("9600");
                cbChangeBaudRate.Items.Add("19200");
                cbChangeBaudRate.Items.Add("38400");
            }
            else
            {
                cbChangeBaudRate.Items.Add("300");
                cbChangeBaudRate.Items.Add("600");
                cbChangeBaudRate.Items.Add("1200");
                cbChangeBaudRate.Items.Add("2400");
                cbChangeBaudRate.Items.Add("4800");
                cbChangeBaudRate.Items.Add("9600");
                cbChangeBaudRate.Items.Add("19200");
                cbChangeBaudRate.Items.Add("38400");
                cbChangeBaudRate.Items.Add("57600");
                cbChangeBaudRate.Items.Add("115200");
            }
            cbChangeBaudRate.Text = MainWindow._AppSetupParameters.COMBaudRate.ToString();
        }

        /// <summary>
        /// Interface member that this control does not use; pushed values are ignored.
        /// </summary>
        public void SetValues(string Values) { }

        public void SetValues(string Values, int RegisterIndex) { }

        /// <summary>
        /// Stops MainWindow's query, serial write and read threads, then replaces both serial
        /// semaphores with new ones holding one free slot. Any slot held by an aborted thread is
        /// therefore dropped rather than waited for. Finally it asks the parent to query the device
        /// with index -1.
        /// </summary>
        public void QueryRegisterSet()
        {
            try
            {
                // If any of these calls throws, the empty catch skips the remaining steps,
                // including the semaphore replacement, and the device query still runs.
                MainWindow.QueryThread.Abort();
                MainWindow.SerialPortWriteThread.Abort();
                MainWindow.ReadThreadAbort();
                MainWindow.SerialPortMutex = new Semaphore(1, 1);
                MainWindow.SerialPortWriteMutex = new Semaphore(1, 1);
            }
            catch { };

            _ParentWindow.QueryDevice(_Device, -1);
        }

        /// <summary>
        /// Maps the device's current register map to the combo box. The three old maps give index
        /// 0; any other map gives index 1. The same 0/1 meaning is used when btnChangeRegisterSet
        /// writes the selection.
        /// </summary>
        private void SelectCurrentRegisterSet()
        {
            if (_skipUpdateComboboxChangeRegisterSet)
            {
                return;
            }

            if ((_Device.MBRegisters == Device.MBRegistersOld) || (_Device.MBRegisters == Device.MBRegistersOld_1ph_80A) || (_Device.MBRegisters == Device.MBRegistersOld_1ph_40A))
            {
                cbChangeRegisterSet.SelectedIndex = 0;
            }
            else
            {
                cbChangeRegisterSet.SelectedIndex = 1;
            }
        }

        public void DisableRegSetChanging()
        {
            // Dispatcher.Invoke blocks until the UI thread has run the delegate, so this method
            // can be called from a background thread and the combo box is updated before it
            // returns.
            this.Dispatcher.Invoke(new Action(delegate
            {
                groupBoxChangeRegisterSet.IsEnabled = false;
                SelectCurrentRegisterSet();
            }));
        }
        public void EnableRegSetChanging()
        {
            this.Dispatcher.Invoke(new Action(delegate
            {
                groupBoxChangeRegisterSet.IsEnabled = true;
                SelectCurrentRegisterSet();
            }));
        }
        /// <summary>
        /// Click event for button which changes device communication parameters
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void btnApplyChanges_Click(object sender, RoutedEventArgs e)
        {
            // Lets the next EnableRegSetChanging/DisableRegSetChanging call resync the combo box
            // with the device once this write has changed it.
            _skipUpdateComboboxChangeRegisterSet = false;
            // Serial modes need the parent's port open before anything else happens; Modbus TCP
            // skips this check.
            if ((_Device.ModbusMode == Device.ModbusModes.RTU) || (_Device.ModbusMode == Device.ModbusModes.ASCII))
            {
                if (!ParentMainWindow._COMPort.IsOpen)
                {
                    MessageBox.Show(LanguageClass.RetrieveString("OpenComPort"));
                    return;
                }
            }
            int Address = 0;
            // The check depends on the radio buttons, not on which button was clicked, so a
            // counter reset is also rejected when a mode is selected and the address text is
            // invalid.
            if (rbChangeASCII.IsChecked == true || rbChangeRTU.IsChecked == true)
            {
                try
                {
                    // Parses at most two hex digits, upper or lower case, by multiplying by 16 and
                    // adding each digit. For example, "1A" gives 1*16+10 = 26 and "F7" gives 247,
                    // the largest value accepted. "F8" (248), "0", "00" and empty text all fail
                    // and show the range message.
                    if (txtBoxChangeModbusAddress.Text.Length > 2) throw new Exception();
                    if (txtBoxChangeModbusAddress.Text.Length > 0)
                    {
                        for (int i = 0; i < txtBoxChangeModbusAddress.Text.Length; i++)
                        {
                            if ((txtBoxChangeModbusAddress.Text[i] >= '0') && (txtBoxChangeModbusAddress.Text[i] <= '9'))
                            {
                                Address *= 16;
                                Address += txtBoxChangeModbusAddress.Text[i] - '0';
                                continue;
                            }
                            if ((txtBoxChangeModbusAddress.Text[i] >= 'A') && (txtBoxChangeModbusAddress.Text[i] <= 'F'))
                            {
                                Address *= 16;
                                Address += txtBoxChangeModbusAddress.Text[i] - 'A' + 10;
                                continue;
                            }
                            if ((txtBoxChangeModbusAddress.Text[i] >= 'a') && (txtBoxChangeModbusAddress.Text[i] <= 'f'))
                            {
                                Address *= 16;
                                Address += txtBoxChangeModbusAddress.Text[i] - 'a' + 10;
                                continue;
                            }
                            throw new Exception();
                        }
                        if ((Address > 247) || (Address == 0)) throw new Exception();
                    }
                    else throw new Exception();
                }
                catch
                {
                    MessageBox.Show("Modbus address has to be in 01 - F7 range!");
                    return;
                }
            }

            // The payload is sent high byte first per 16-bit register. Twelve bytes fit the
            // largest layout, six registers. Address is reset because the parsed value only served
            // validation; the payload parses the text again with byte.Parse.
            byte[] Data = new byte[12];
            Address = 0;
            byte LengthInWords = 0;
            Button btn = (Button)sender;
            // Shared handler for five buttons, keyed by the button names in the XAML. With any
            // other name, Address and LengthInWords stay 0 and the background thread still runs.
            switch (btn.Name)
            {
                case ("btnApplyChanges"):
                    {
                        // Three one-word registers at 0x50F: address, mode (1 for RTU, 0
                        // otherwise) and baud code SelectedIndex+1.
                        if (_Device.MBRegisters == Device.MBRegistersEC_40A)
                        {
                            Data[0] = 0;
                            // HexNumber parses the same text checked above, so "1A" becomes 0x1A
                            // in the low byte of the first register.
                            Data[1] = byte.Parse(txtBoxChangeModbusAddress.Text, System.Globalization.NumberStyles.HexNumber); /*Modbus address*/
                            Data[2] = 0;
                            Data[3] = (rbChangeRTU.IsChecked == true) ? (byte)1 : (byte)0; /*MB mode*/
                            Data[4] = 0;
                            Data[5] = (byte)(cbChangeBaudRate.SelectedIndex + 1);
                            LengthInWords = 3;
                            Address = 0x50F;
                        }
                        else
                            if (_Device.MBRegisters == Device.MBRegistersOld || _Device.MBRegisters == Device.MBRegistersOld_1ph_80A)
                            {
                                Data[0] = 0;
                                Data[1] = byte.Parse(txtBoxChangeModbusAddress.Text, System.Globalization.NumberStyles.HexNumber); /*Modbus address*/
                                Data[2] = 0;
                                if (rbChangeRTU.IsChecked == true) Data[3] = 1; /*MB mode*/
                                Data[4] = 0;
                                Data[5] = (byte)(cbChangeBaudRate.SelectedIndex + 1);
                                LengthInWords = 3;
                                Address = 0x513;
                            }
                            else
                                if (_Device.MBRegisters == Device.MBRegistersNew_1ph_40A)
                                {
                                    // Only the baud rate is written here, as a 32-bit value across
                                    // two registers with the code in the lowest byte. The +4
                                    // offset matches the reduced baud list that starts at 2400.
                                    Data[0] = 0;
                                    Data[1] = 0;
                                    Data[2] = 0;
                                    Data[3] = (byte)(cbChangeBaudRate.SelectedIndex + 4);
                                    LengthInWords = 0x2;
                                    Address = 0x522;
                                }
                                else if (_Device.MBRegisters == Device.MBRegistersOld_1ph_40A)
                                {
                                    // One register holding only the baud code, with the same +4
                                    // offset as the other 40A map.
                                    Data[0] = 0;
                                    Data[1] = (byte)(cbChangeBaudRate.SelectedIndex + 4);
                                    LengthInWords = 0x1;
                                    Address = 0x515;
                                }
                                else
                                {
                                    // Three 32-bit values over six registers at 0x51E, each with
                                    // its meaningful byte lowest: address in Data[3], mode in
                                    // Data[7], baud code in Data[11].
                                    Data[0] = 0;
                                    Data[1] = 0;
                                    Data[2] = 0; 
                                    Data[3] = byte.Parse(txtBoxChangeModbusAddress.Text, System.Globalization.NumberStyles.HexNumber); /*Modbus address*/
                                    Data[4] = 0;
                                    Data[5] = 0;
                                    Data[6] = 0;
                                    if (rbChangeRTU.IsChecked == true) Data[7] = 1; /*MB mode*/
                                    Data[8] = 0; Data[9] = 0; Data[10] = 0;
                                    Data[11] = (byte)(cbChangeBaudRate.SelectedIndex + 1);
                                    LengthInWords = 6;
                                    Address = 0x51E;
                                }
                    }
                    break;
                // Address-only write for the two single-phase 40A maps. For every other map,
                // Address and LengthInWords stay 0.
                case ("btnApplyAddress1ph40A"):
                    {
                        if (_Device.MBRegisters == Device.MBRegistersNew_1ph_40A)
                        {
                            Data[0] = 0;
                            Data[1] = 0;
                            Data[2] = 0;
                            Data[3] = byte.Parse(txtBoxChangeModbusAddress.Text, System.Globalization.NumberStyles.HexNumber); /*Modbus address*/
                            LengthInWords = 0x2;
                            Address = 0x51E;
                        }
                        else if (_Device.MBRegisters == Device.MBRegistersOld_1ph_40A)
                        {
                            Data[0] = 0;
                            Data[1] = byte.Parse(txtBoxChangeModbusAddress.Text, System.Globalization.NumberStyles.HexNumber); /*Modbus address*/
                            LengthInWords = 0x1;
                            Address = 0x513;
                        }
                    }
                    break;

                case ("btnReset"):
                    {
                        // Counter type (combo index) and operation (combo index + 1) share one
                        // register, type in the high byte. For example, index 2 with the second
                        // operation gives bytes 02 02.
                        if (_Device.MBRegisters == Device.MBRegistersEC_40A)
                        {
                            Data[0] = (byte)cbPartialCounter.SelectedIndex; /*Type of counter*/
                            Data[1] = (byte)(cbOperation.SelectedIndex + 1); /*Operation*/
                            Address = 0x513;
                            LengthInWords = 1;
                        }
                        else
                            if (_Device.MBRegisters == Device.MBRegistersOld || _Device.MBRegisters == Device.MBRegistersOld_1ph_80A || _Device.MBRegisters == Device.MBRegistersOld_1ph_40A)
                            {
                                Data[0] = (byte)cbPartialCounter.SelectedIndex; /*Type of counter*/
                                Data[1] = (byte)(cbOperation.SelectedIndex + 1); /*Operation*/
                                Address = 0x517;
                                LengthInWords = 1;
                            }
                            else
                            {
                                // New maps hold the same two values in the low half of a
                                // two-register value, so the high register is zero.
                                Data[0] = 0; /*Type of counter*/
                                Data[1] = 0; /*Type of counter*/
                                Data[2] = (byte)cbPartialCounter.SelectedIndex; /*Type of counter*/
                                Data[3] = (byte)(cbOperation.SelectedIndex + 1); /*Operation*/
                                Address = 0x526;
                                LengthInWords = 2;
                            }
                    }
                    break;
                case ("btnEnergyCountersReset"):
                    {
                        // The selected combo index goes into the low byte of the register that
                        // clears the energy counters.
                        if (_Device.MBRegisters == Device.MBRegistersEC_40A)
                        {
                            Data[0] = 0;
                            Data[1] = (byte)cbEnergyCountersReset.SelectedIndex;
                            Address = 0x512;
                            LengthInWords = 1;
                        }
                        else
                            if (_Device.MBRegisters == Device.MBRegistersOld || _Device.MBRegisters == Device.MBRegistersOld_1ph_80A || _Device.MBRegisters == Device.MBRegistersOld_1ph_40A)
                            {
                                Data[0] = 0;
                                Data[1] = (byte)cbEnergyCountersReset.SelectedIndex;
                                Address = 0x516;
                                LengthInWords = 1;
                            }
                            else
                            {
                                Data[0] = 0;
                                Data[1] = 0;
                                Data[2] = 0;
                                Data[3] = (byte)cbEnergyCountersReset.SelectedIndex;
                                Address = 0x524;
                                LengthInWords = 2;
                            }
                    }
                    break;
                case ("btnChangeRegisterSet"):
                    {
                        // Writes the register set combo index (0 old, 1 new). After a successful
                        // write, the background thread switches _Device.MBRegisters to match.
                        if ((_Device.MBRegisters == Device.MBRegistersOld) || (_Device.MBRegisters == Device.MBRegistersOld_1ph_80A))
                        {
                            Data[0] = 0;
                            Data[1] = (byte)cbChangeRegisterSet.SelectedIndex;
                            Address = 0x100B;
                            LengthInWords = 0x01;
                        }
                        else if ((_Device.MBRegisters == Device.MBRegistersOld_1ph_40A) || (_Device.MBRegisters == Device.MBRegistersNew_1ph_40A))
                        {
                            Data[0] = 0;
                            Data[1] = 0;
                            Data[2] = 0;
                            Data[3] = (byte)cbChangeRegisterSet.SelectedIndex;
                            Address = 0x538;
                            LengthInWords = 0x02;
                        }
                        else
                        {
                            Data[0] = 0;
                            Data[1] = 0;
                            Data[2] = 0;
                            Data[3] = (byte)cbChangeRegisterSet.SelectedIndex;
                            Address = 0x1010;
                            LengthInWords = 0x02;
                        }
                    }
                    break;
            }

            // Runs on a background thread so the UI stays responsive while waiting for the serial
            // reply. Any exception in here shows SetupOperationFailed.
            new Thread(new ThreadStart(delegate
            {
                try
                {
                    // Only the RTU, ASCII and Modbus TCP modes have a branch; any other mode goes
                    // straight to the success message.
                    switch (_Device.ModbusMode)
                    {
                        case Device.ModbusModes.RTU:
                        case Device.ModbusModes.ASCII:
                            {
                                // Byte count is twice the register count. For example, 6 registers
                                // give a 12-byte payload, matching the Data layouts above.
                                SerialMessage serialMessage = new SerialMessage(_Device.ModbusAddress, 0, Message.FunctionCode.PresetMultipleRegisters,
                                    Address, LengthInWords, (byte)(LengthInWords * 2), Data);
                                SerialPort ComPort = MainWindow.SerialComPort;
                                try
                                {
                                    // Forces 8 data bits, no parity and one stop bit, then tries
                                    // to open the port. The empty catch absorbs an Open on a port
                                    // that is already open.
                                    ComPort.StopBits = StopBits.One;
                                    ComPort.Parity = Parity.None;
                                    ComPort.DataBits = 8;
                                    ComPort.Open();
                                }
                                catch { }
                                // Zeroed before sending, so a nonzero value after the join means a
                                // reply arrived for this request.
                                ParentMainWindow.ReceivedBytes = 0;
                                ParentMainWindow.SendMessageOverSerial(serialMessage, _Device, 0, 0, false, 3);
                                try
                                {
                                    // SendMessageOverSerial runs on
                                    // MainWindow.SerialPortWriteThread, and joining it waits for
                                    // the exchange to finish. If the field is null, the abort's
                                    // exception passes through the outer catch, which reports
                                    // SetupOperationFailed.
                                    MainWindow.SerialPortWriteThread.Join();
                                }
                                catch (System.NullReferenceException)
                                {
                                    Thread.CurrentThread.Abort();
                                }
                                if (ParentMainWindow.ReceivedBytes > 0)
                                {
                                    // Index 1 of the reply is the function code. Modbus sets its
                                    // top bit in exception replies, so 0x10 means success and 0x90
                                    // means the device refused the write.
                                    if ((ParentMainWindow.ReceivedData[1] & 0x80) == 0)
                                    {
                                        // Invoke is needed because the combo box belongs to the UI
                                        // thread. Because it is synchronous, the map is switched
                                        // before the success message is queued.
                                        this.Dispatcher.Invoke(new Action(delegate
                                        {
                                            if (btn.Name == "btnChangeRegisterSet")
                                            {
                                                // Picks the old or new map for the instrument type.
                                                // Indices other than 0 and 1 leave the map
                                                // unchanged.
                                                switch (cbChangeRegisterSet.SelectedIndex)
                                                {
                                                    case (0):
                                                        {
                                                            if (_Device.InstrType == Device.InstrumentType.EC_1Ph_80A)
                                                            {
                                                                _Device.MBRegisters = Device.MBRegistersOld_1ph_80A;
                                                            }
                                                            else
                                                                if (_Device.InstrType == Device.InstrumentType.EC_1Ph_40A)
                                                                {
                                                                    _Device.MBRegisters = Device.MBRegistersOld_1ph_40A;
                                                                }
                                                                else
                                                                {
                                                                    _Device.MBRegisters = Device.MBRegistersOld;
                                                                }
                                                        }
                                                        break;
                                                    case (1):
                                                        {
                                                            if (_Device.InstrType == Device.InstrumentType.EC_1Ph_80A)
                                                            {
                                                                _Device.MBRegisters = Device.MBRegistersNew_1ph_80A;
                                                            }
                                                            else
                                                                if (_Device.InstrType == Device.InstrumentType.EC_1Ph_40A)
                                                                {
                                                                    _Device.MBRegisters = Device.MBRegistersNew_1ph_40A;
                                                                }
                                                                else
                                                                {
                                                                    _Device.MBRegisters = Device.MBRegistersNew;
                                                                }
                                                        }
                                                        break;
                                                }
                                            }
                                        }));
                                    }
                                    else
                                    {
                                        // The return skips the SetupOperationDone message below.
                                        this.Dispatcher.BeginInvoke(new Action(delegate
                                        {
                                            MessageBox.Show(LanguageClass.RetrieveString("SetupOperationFailed"));
                                        }));
                                        return;
                                    }
                                }
                                else
                                {
                                    // No reply bytes arrived, so the device is reported as not
                                    // answering and the success message is skipped.
                                    this.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        MessageBox.Show(LanguageClass.RetrieveString("deviceNotAnswering"));
                                    }));
                                    return;
                                }
                            }
                            break;
                        case (Device.ModbusModes.MODBUSTCP):
                            {
                                // The whole TCP exchange runs inside Invoke on the UI thread, so
                                // the connect and write block the window until they finish or
                                // throw.
                                this.Dispatcher.Invoke(new Action(delegate
                                {
                                    if (btn.Name == "btnApplyChanges")
                                    {
                                        // Thrown inside Invoke. The exception reaches the outer
                                        // catch, which shows SetupOperationFailed.
                                        throw new Exception("Cannot set registers via Modbus TCP");
                                    }
                                    
                                    // Payload = 5 header bytes (start register high and low,
                                    // register count high and low, byte count) plus the data. For
                                    // example, register set on a new map gives 10 10 00 02 04 and
                                    // then 4 data bytes, 9 bytes in total.
                                    byte[] messageData = new byte[5+LengthInWords*2];
                                    messageData[0x00] = (byte)((Address >> 8) & 0xFF);
                                    messageData[0x01] = (byte)(Address & 0xFF);
                                    messageData[0x02] = (byte)((LengthInWords >> 8) & 0xFF);
                                    messageData[0x03] = (byte)(LengthInWords & 0xFF);
                                    messageData[0x04] = (byte)(LengthInWords * 2);

                                    for (int i = 0; i < LengthInWords * 2; i++)
                                    {
                                        messageData[0x05 + i] = Data[i];
                                    }

                                    // Wraps the payload with the device's unit address; only the
                                    // first tcpMessage.Length bytes of MessageArray are written.
                                    TCPMessage tcpMessage = new TCPMessage(0x01, 0x01, messageData.Length, _Device.ModbusAddress, Message.FunctionCode.PresetMultipleRegisters, messageData);

                                    string ipAddress = _Device.IPAddress.ToString();

                                    // A new connection is opened for each write and closed right
                                    // after. No reply is read, so success here only means the
                                    // write did not throw.
                                    TcpClient TCPClient = new TcpClient(ipAddress, _Device.TCPPort);
                                    TCPClient.GetStream().Write(tcpMessage.MessageArray, 0, tcpMessage.Length);
                                    // Logs the frame as concatenated two-digit uppercase hex
                                    // bytes.
                                    string str = "";
                                    for (int i = 0; i < tcpMessage.Length; i++)
                                    {
                                        str += String.Format("{0:X2}", tcpMessage.MessageArray[i]);
                                    }
                                    MainWindow.dw.WriteLog("[Write TCP]: " + str);
                                    TCPClient.Close();
                                    // Same map switch as the serial branch, but applied without a
                                    // reply check.
                                    if (btn.Name == "btnChangeRegisterSet")
                                    {
                                        switch (cbChangeRegisterSet.SelectedIndex)
                                        {
                                            case (0):
                                                {
                                                    if (_Device.InstrType == Device.InstrumentType.EC_1Ph_80A)
                                                    {
                                                        _Device.MBRegisters = Device.MBRegistersOld_1ph_80A;
                                                    }
                                                    else
                                                        if (_Device.InstrType == Device.InstrumentType.EC_1Ph_40A)
                                                        {
                                                            _Device.MBRegisters = Device.MBRegistersOld_1ph_40A;
                                                        }
                                                        else
                                                        {
                                                            _Device.MBRegisters = Device.MBRegistersOld;
                                                        }
                                                }
                                                break;
                                            case (1):
                                                {
                                                    if (_Device.InstrType == Device.InstrumentType.EC_1Ph_80A)
                                                    {
                                                        _Device.MBRegisters = Device.MBRegistersNew_1ph_80A;
                                                    }
                                                    else
                                                        if (_Device.InstrType == Device.InstrumentType.EC_1Ph_40A)
                                                        {
                                                            _Device.MBRegisters = Device.MBRegistersNew_1ph_40A;
                                                        }
                                                        else
                                                        {
                                                            _Device.MBRegisters = Device.MBRegistersNew;
                                                        }
                                                }
                                                break;
                                        }
                                    }
                                }));
                            }
                            break;
                    }
                    // Reached only when the chosen branch completed without an early return or an
                    // exception.
                    this.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        MessageBox.Show(LanguageClass.RetrieveString("SetupOperationDone"));
                    }));
                }
                catch
                {
                    this.Dispatcher.BeginInvoke(new Action(delegate
                    {
                        MessageBox.Show(LanguageClass.RetrieveString("SetupOperationFailed"));
                    }));
                }
            })).Start();
        }

        /// <summary>
        /// Any selection change, including programmatic ones, marks the combo box as user-owned
        /// until focus leaves the control or a button is clicked.
        /// </summary>
        private void cbChangeRegisterSet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _skipUpdateComboboxChangeRegisterSet = true;
        }

        /// <summary>
        /// LostFocus and GotFocus are routed events, so moving focus between child controls also
        /// toggles the flag.
        /// </summary>
        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            _skipUpdateComboboxChangeRegisterSet = false;
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            _skipUpdateComboboxChangeRegisterSet = true;
        }

        /// <summary>
        /// Writes one upgrade frame to the parent's port and does nothing if the port is missing or
        /// closed. In the SendData step the frame is STX, '0', '1', four hex digits of SentAddress,
        /// Length payload bytes, ETX, XOR check byte, CR, LF, which is Length+11 bytes. In other
        /// steps it is the fixed 7-byte frame STX, '0', '2', ETX, check byte, CR, LF.
        /// </summary>
        private void SendMessage(byte[] Message, int Length)
        {
            if (ParentMainWindow._COMPort != null)
            {
                if (ParentMainWindow._COMPort.IsOpen)
                {
                    // Pending input is drained first, so stale bytes are not taken by the read
                    // thread as the reply to this frame.
                    while (ParentMainWindow._COMPort.BytesToRead > 0)
                    {
                        try
                        {
                            ParentMainWindow._COMPort.ReadByte();
                        }
                        catch { }
                    }
                    byte[] SendBytes = new byte[Length + 11];
                    if (upgradeStep == UpgradeStep.SendData)
                    {
                        for (int i = 7; i < Length + 7; i++)
                        {
                            SendBytes[i] = Message[i - 7];
                        }
                        SendBytes[0] = (byte)'\x02';
                        SendBytes[1] = (byte)'0';
                        SendBytes[2] = (byte)'1';
                        // Each nibble becomes an ASCII hex digit: +48 maps 0–9 to '0'–'9' and +55
                        // maps 10–15 to 'A'–'F'. For example, SentAddress 0x1880 becomes "1880".
                        if ((SentAddress >> 12) > 9)
                            SendBytes[3] = (byte)((SentAddress >> 12) + 55);
                        else
                            SendBytes[3] = (byte)((SentAddress >> 12) + 48);
                        if ((SentAddress >> 8 & 0xf) > 9)
                            SendBytes[4] = (byte)((SentAddress >> 8 & 0xf) + 55);
                        else
                            SendBytes[4] = (byte)((SentAddress >> 8 & 0xf) + 48);
                        if ((SentAddress >> 4 & 0xf) > 9)
                            SendBytes[5] = (byte)((SentAddress >> 4 & 0xf) + 55);
                        else
                            SendBytes[5] = (byte)((SentAddress >> 4 & 0xf) + 48);
                        if ((SentAddress & 0xf) > 9)
                            SendBytes[6] = (byte)((SentAddress & 0xf) + 55);
                        else
                            SendBytes[6] = (byte)((SentAddress & 0xf) + 48);
                        SendBytes[Length + 7] = (byte)'\x03';
                        byte BCCP = 0;
                        // The check byte is the XOR of every byte from STX through ETX inclusive,
                        // Length+8 bytes.
                        for (int i = 0; i < Length + 8; i++)
                        {
                            BCCP ^= SendBytes[i];
                        }
                        SendBytes[Length + 8] = BCCP;
                        SendBytes[Length + 9] = (byte)'\x0D';
                        SendBytes[Length + 10] = (byte)'\x0A';
                        ParentMainWindow._COMPort.Write(SendBytes, 0, Length + 11);
                    }
                    else
                    {
                        // Short frame used by the ResetDevice step; its check byte covers the
                        // first four bytes.
                        SendBytes[0] = (byte)'\x02';
                        SendBytes[1] = (byte)'0';
                        SendBytes[2] = (byte)'2';
                        SendBytes[3] = (byte)'\x03';
                        byte BCCP = 0;
                        for (int i = 0; i < 4; i++)
                        {
                            BCCP ^= SendBytes[i];
                        }
                        SendBytes[4] = BCCP;
                        SendBytes[5] = (byte)'\x0D';
                        SendBytes[6] = (byte)'\x0A';
                        ParentMainWindow._COMPort.Write(SendBytes, 0, 7);
                    }
                }
            }
        }
        /// <summary>
        /// Appends one hex character from the file to the current block. When the block reaches 256
        /// characters, it runs WriteThread and joins it, so the caller waits until the block is
        /// acknowledged or given up. In the ResetDevice step the position is forced to 255, so a
        /// single call completes the block and SendMessage sends the short frame instead.
        /// </summary>
        private void WriteInStream(byte value)
        {
            if (upgradeStep == UpgradeStep.ResetDevice)
            {
                WritePosition = 255;
            }
            MessageArray[WritePosition] = value;
            WritePosition++;
            TotalBytes++;
            if (WritePosition == 256)
            {
                WriteThread = new Thread(new ThreadStart(delegate
                        {
                            bool SomeByteWasDifferent = false;
                            int Repeats = 0;
                            ErrorCommunicatingWithDevice = false;
                            // A block of only 'F' characters is all 0xFF bytes once read as hex
                            // pairs. Such a block is not sent, and SentAddress does not advance
                            // for it.
                            for (int j = 0; j < 256; j++)
                            {
                                if (MessageArray[j] != 'F')
                                {
                                    SomeByteWasDifferent = true;
                                }
                            }
                            if (SomeByteWasDifferent)
                            {
                                SomethingWasRead = false;
                                // Each round sends the block, starts a listener and waits for it.
                                // Only rounds that end with an empty Answer count toward the limit
                                // of five; a non-empty reply other than "OK" or "RES" repeats the
                                // round without counting.
                                while ((!SomethingWasRead) && (Repeats < 5))
                                {
                                    SendMessage(MessageArray, 256);
                                    StartReadThread();
                                    // The join waits for the listener's full three-second window
                                    // unless a complete frame ends it sooner.
                                    Thread.Sleep(10);
                                    ReadThread.Join();
                                    if (Answer.Length == 0)
                                    {
                                        Repeats++;
                                    }
                                }
                                // Five silent rounds set the shared error flag, which
                                // ReadFileThread checks before each parser step and at the top of
                                // its loop.
                                if (Repeats == 5)
                                {
                                    ErrorCommunicatingWithDevice = true;
                                }
                                SentAddress += 128;
                            }
                            // Reset inside the thread; because the caller joins, the next
                            // WriteInStream call starts at index 0.
                            MessageIndex++;
                            WritePosition = 0;
                        }));
                WriteThread.Start();
                WriteThread.Join();
            }
        }
        /// <summary>
        /// Starts a listener that reads replies for up to three seconds. It stops early when the
        /// port is closed, when SomethingWasRead is already true, or after one complete frame has
        /// been evaluated.
        /// </summary>
        private void StartReadThread()
        {
            ReadThread = new Thread(new ThreadStart(delegate
                    {
                        DateTime TimeDelay = DateTime.Now.AddSeconds(3);
                        bool doRepeat = false;
                        Answer = "";
                        // DateTime.Compare returns 1 while the deadline is still in the future.
                        while ((!SomethingWasRead) && (DateTime.Compare(TimeDelay, DateTime.Now) == 1) && (!doRepeat))
                        {
                            if (!ParentMainWindow._COMPort.IsOpen)
                            {
                                break;
                            }
                            try
                            {
                                while (ParentMainWindow._COMPort.BytesToRead > 0)
                                {
                                    int receivedByte = ParentMainWindow._COMPort.ReadByte();
                                    switch (receivedByte)
                                    {
                                        case ((int)'\x02'):
                                            {
                                                // STX only starts a frame when the previous one is
                                                // finished (Count above 1). Answer is not cleared
                                                // here, so bytes of a second frame in the same
                                                // listener append to the first.
                                                if (Count > 1)
                                                {
                                                    Count = 0;
                                                }
                                            }
                                            break;
                                        case ((int)'\x03'):
                                            {
                                                // The next three bytes after ETX advance Count from
                                                // 1 to 4, the same trailer length as the check byte,
                                                // CR and LF that SendMessage writes.
                                                Count = 1;
                                            }
                                            break;
                                        default:
                                            {
                                                if (Count > 0)
                                                {
                                                    Count++;
                                                    if (Count == 4)
                                                    {
                                                        // "OK" acknowledges the block. "RES" also sets
                                                        // initUpgradeEvent, which makes ReadFileThread
                                                        // restart the whole image from Init. Both stop the
                                                        // write thread's retries.
                                                        if (Answer.CompareTo("OK") == 0)
                                                        {
                                                            SomethingWasRead = true;
                                                        }
                                                        else
                                                            if (Answer.CompareTo("RES") == 0)
                                                            {
                                                                initUpgradeEvent.Set();
                                                                SomethingWasRead = true;
                                                            }
                                                            else
                                                            {
                                                                SomethingWasRead = false;
                                                            }
                                                        // Ends this listener after one evaluated frame,
                                                        // whatever its content.
                                                        doRepeat = true;
                                                    }
                                                }
                                                else
                                                {
                                                    Answer += ((char)receivedByte).ToString();
                                                }
                                            }
                                            break;

                                    }
                                }
                            }
                            catch
                            {
                                // A read error closes and reopens the port, and the loop continues
                                // until the deadline.
                                ParentMainWindow._COMPort.Close();
                                ParentMainWindow._COMPort.Open();
                            }
                        }
                    }));
            ReadThread.Start();
        }

        /// <summary>
        /// Stores the chosen file in both path and the text box; a cancelled dialog stores an empty
        /// string. Focusing the box and placing the caret at the end shows the file name end of a
        /// long path.
        /// </summary>
        private void btnFirmwareUpgradeOpenFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog OFD = new OpenFileDialog();
            OFD.Multiselect = false;
            OFD.Filter = "Hex Files (*.hex)|*.hex";
            OFD.RestoreDirectory = true;
            OFD.ShowDialog();
            path = OFD.FileName;
            txtBoxFirmwareUpgradeFileName.Text = path;
            txtBoxFirmwareUpgradeFileName.Focus();
            txtBoxFirmwareUpgradeFileName.Select(txtBoxFirmwareUpgradeFileName.Text.Length, 0);
        }
        /// <summary>
        /// Checks the port, file name, file syntax, firmware level and processor type, and asks for
        /// confirmation. It then locks the UI, writes the start command and launches
        /// ReadFileThread. The port's baud rate, stop bits, parity and data bits are captured first
        /// so the background thread can restore them when it finishes.
        /// </summary>
        private void btnStartUpgrade_Click(object sender, RoutedEventArgs e)
        {
            IntelSequence SequenceStep = IntelSequence.RecordMark;
            int PreviousBaudRate = ParentMainWindow._COMPort.BaudRate;
            StopBits PreviousStopBits = ParentMainWindow._COMPort.StopBits;
            Parity PreviousParity = ParentMainWindow._COMPort.Parity;
            int PreviousDataBits = ParentMainWindow._COMPort.DataBits;

            bool isFileNameValid = true;
            int firmwareVersion = 0;
            Device.ProcessorType microOfFirmwareFile = Device.ProcessorType.Unkwown;
            if (ParentMainWindow._COMPort.IsOpen)
            {
                if (path.Length > 0)
                {
                    // Validation uses the name after the last backslash, which must be exactly 20
                    // characters. For example, "EC485_rel200_J11.hex" is 9 + 3 + 2 + 2 + 4
                    // characters. It yields version 200 and processor J11; the last four
                    // characters are not checked.
                    path = path.Substring(path.LastIndexOf('\\') + 1);
                    if (path.Length == 20)
                    {
                        if (path.Substring(0, 9) != "EC485_rel")
                        {
                            isFileNameValid = false;
                        }
                        try
                        {
                            // The three characters after the prefix must parse as an integer; 200
                            // is later shown as 2.00.
                            firmwareVersion = Int32.Parse(path.Substring(9, 3));
                        }
                        catch
                        {
                            isFileNameValid = false;
                        }
                        if (path.Substring(12, 2) != "_J")
                        {
                            isFileNameValid = false;
                        }
                        switch (path.Substring(14, 2))
                        {
                            case ("11"):
                                {
                                    microOfFirmwareFile = Device.ProcessorType.J11;
                                }
                                break;
                            case ("13"):
                                {
                                    microOfFirmwareFile = Device.ProcessorType.J13;
                                }
                                break;
                            default:
                                {
                                    isFileNameValid = false;
                                }
                                break;

                        }
                    }
                    else
                    {
                        isFileNameValid = false;
                    }

                    if (!isFileNameValid)
                    {
                        // The sample name shows the expected pattern to the user.
                        MessageBox.Show(LanguageClass.RetrieveString("invalidFirmwareFile") + "\"EC485_rel200_J11.hex\"");
                        return;
                    }

                    try
                    {
                        // Restores the full path, because path now only holds the file name.
                        path = txtBoxFirmwareUpgradeFileName.Text;
                        StreamReader stream = new StreamReader(path);
                        bool isFileContentValid = true;
                        // Syntax check only: every line must start with ':' and the rest must
                        // split into two-character hex pairs. An empty line or an odd character
                        // count fails, because Substring then throws.
                        while (!stream.EndOfStream && isFileContentValid)
                        {
                            string line = stream.ReadLine();
                            if (line.Length == 0 || line[0] != ':')
                            {
                                isFileContentValid = false;
                                break;
                            }
                            for (int i = 1; i < line.Length; i += 2)
                            {
                                try
                                {
                                    Convert.ToByte(line.Substring(i, 2), 16);
                                }
                                catch
                                {
                                    isFileContentValid = false;
                                }
                            }
                        }
                        stream.Close();
                        if (!isFileContentValid)
                        {
                            MessageBox.Show(LanguageClass.RetrieveString("invalidFirmwareFileContent"));
                            return;
                        }
                        // An active device reporting firmware below 200 is refused. For example,
                        // 150 is shown as "1.50".
                        if (_Device.communication_active && (_Device.fw_ver < 200))
                        {
                            MessageBox.Show(LanguageClass.RetrieveString("firmwareFeatureUnavailable") + " " + (_Device.fw_ver / 100.0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
                            return;
                        }

                        // With an unknown processor, the user must supply the serial number and
                        // processor type; cancelling the dialog ends the upgrade before anything
                        // is sent.
                        if (_Device.ProcType == Device.ProcessorType.Unkwown)
                        {
                            InputSerialNumber win = new InputSerialNumber();
                            if (win.ShowDialog() == true)
                            {
                                _Device.COMSerialNumber = win.SerialNumber;
                                _Device.ProcType = win.processorType;
                            }
                            else { return; }
                        }

                        // The processor coded in the file name must equal the device's. The
                        // message names both; an unknown device type appears as "unknown".
                        if (microOfFirmwareFile != _Device.ProcType)
                        {
                            string message = LanguageClass.RetrieveString("wrongMicroType")+" ";
                            switch (_Device.ProcType)
                            {
                                case Device.ProcessorType.J11:
                                    {
                                        message += "J11";
                                    }
                                    break;
                                case Device.ProcessorType.J13:
                                    {
                                        message += "J13";
                                    }
                                    break;
                                case Device.ProcessorType.Unkwown:
                                    {
                                        message += "unknown";
                                    }
                                    break;
                            }
                            message += " " + LanguageClass.RetrieveString("firmwareFileType") + " ";
                            switch (microOfFirmwareFile)
                            {
                                case Device.ProcessorType.J11:
                                    {
                                        message += "J11";
                                    }
                                    break;
                                case Device.ProcessorType.J13:
                                    {
                                        message += "J13";
                                    }
                                    break;
                            }
                            MessageBox.Show(message);
                            return;
                        }

                        // Only OK continues; the target version is shown as firmwareVersion/100
                        // with two decimals.
                        if (MessageBox.Show(LanguageClass.RetrieveString("COMUpdate") + " " + _Device.COMSerialNumber + " " + LanguageClass.RetrieveString("toVersion") + " " + (firmwareVersion / 100.0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ". " + LanguageClass.RetrieveString("firmwareUpgradePrompt"), "Warning", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) != MessageBoxResult.OK)
                        {
                            return;
                        }

                        // Navigation and the other setup groups stay disabled until
                        // ReadFileThread's cleanup or one of the error paths below enables them
                        // again.
                        btnStartUpgrade.IsEnabled = false;
                        groupBoxChangeParameters.IsEnabled = false;
                        groupBoxPartialCountersManagement.IsEnabled = false;
                        gbEnergyCountersReset.IsEnabled = false;
                        ParentMainWindow.tabItemGen.IsEnabled = false;
                        ParentMainWindow.tabItemMeasure.IsEnabled = false;
                        ParentMainWindow.treeView1.IsEnabled = false;
                        btnFirmwareUpgradeOpenFile.IsEnabled = false;
                        ParentMainWindow.toolBarIcons.IsEnabled = false;
                        groupBoxChangeRegisterSet.IsEnabled = false;

                        int ExpectedAddress = 0;
                        int Length = 0;
                        int Address = 0;
                        int FileLength = 0;
                        int CurrentPosition = 0;

                        // Start command payload: one register with bytes 00 01, value 1.
                        byte[] SendMessage = new byte[6];
                        byte SendMessageLength = 0;
                        SendMessage[0] = 0;
                        SendMessage[1] = 1;
                        SendMessageLength = 1;
                        Address = 0x2000; /*Start command register*/
                        try
                        {
                            // The start command is written straight to MainWindow.SerialComPort,
                            // bypassing SendMessageOverSerial, and no reply is read. A Modbus TCP
                            // device gets no start command from this switch.
                            switch (_Device.ModbusMode)
                            {
                                case Device.ModbusModes.RTU:
                                    {
                                        SerialMessage serialMessage = new SerialMessage(_Device.ModbusAddress, 0, Message.FunctionCode.PresetMultipleRegisters, Address,
                                            SendMessageLength, (byte)(SendMessageLength * 2), SendMessage);
                                        SerialPort ComPort = MainWindow.SerialComPort;
                                        try
                                        {
                                            // RTU framing uses 8 data bits, no parity and one stop
                                            // bit, as in btnApplyChanges_Click.
                                            ComPort.StopBits = StopBits.One;
                                            ComPort.Parity = Parity.None;
                                            ComPort.DataBits = 8;
                                            ComPort.Open();
                                        }
                                        catch { }
                                        try
                                        {
                                            byte[] CRC = new byte[2];
                                            // GetCRC fills two bytes that are appended after the
                                            // message, so Length+2 bytes are written.
                                            ParentMainWindow.GetCRC(serialMessage.MessageArray, serialMessage.Length, ref CRC);
                                            serialMessage.MessageArray[serialMessage.Length] = CRC[0];
                                            serialMessage.MessageArray[serialMessage.Length + 1] = CRC[1];
                                            ComPort.Write(serialMessage.MessageArray, 0, serialMessage.Length + 2);
                                            string str = "";
                                            for (int i = 0; i < serialMessage.Length + 2; i++)
                                            {
                                                str += String.Format("{0:X2}", serialMessage.MessageArray[i]);
                                            }
                                            MainWindow.dw.WriteLog("[Write Serial]: " + str);
                                        }
                                        catch { }
                                    } 
                                    break;
                                case Device.ModbusModes.ASCII:
                                    {
                                        SerialMessage serialMessage = new SerialMessage(_Device.ModbusAddress, 0, Message.FunctionCode.PresetMultipleRegisters, Address,
                                            SendMessageLength, (byte)(SendMessageLength * 2), SendMessage);
                                        SerialPort ComPort = MainWindow.SerialComPort;
                                        try
                                        {
                                            ComPort.StopBits = StopBits.Two;
                                            ComPort.Parity = Parity.Even;
                                            ComPort.DataBits = 7;
                                            ComPort.Open();
                                        }
                                        catch { }
                                        try
                                        {
                                            byte[] tmpMessageArray = new byte[512 + 8];
                                            byte LRC = 0;
                                            // The LRC is appended as one more binary byte before
                                            // hex encoding, so it is encoded like the rest.
                                            ParentMainWindow.GetLRC(serialMessage.MessageArray, serialMessage.Length, ref LRC);
                                            serialMessage.MessageArray[serialMessage.Length] = LRC;
                                            serialMessage.Length++;
                                            // Each byte becomes two uppercase hex characters. For
                                            // example, 0x3A becomes '3','A' at indices 2i and
                                            // 2i+1.
                                            for (int i = 0; i < serialMessage.Length; i++)
                                            {
                                                if (serialMessage.MessageArray[i] >> 4 > 9)
                                                {
                                                    tmpMessageArray[2 * i] = (Byte)((serialMessage.MessageArray[i] >> 4) + (byte)'A' - 10);
                                                }
                                                else
                                                {
                                                    tmpMessageArray[2 * i] = (Byte)((serialMessage.MessageArray[i] >> 4) + (byte)'0');
                                                }
                                                if ((serialMessage.MessageArray[i] & 0xf) > 9)
                                                {
                                                    tmpMessageArray[2 * i + 1] = (Byte)((serialMessage.MessageArray[i] & 0xf) + (byte)'A' - 10);
                                                }
                                                else
                                                {
                                                    tmpMessageArray[2 * i + 1] = (Byte)((serialMessage.MessageArray[i] & 0xf) + (byte)'0');
                                                }
                                            }
                                            // Shifts the hex text right by one to make room for
                                            // ':' at index 0, then adds CR and LF. For example, 8
                                            // bytes give 16 characters; with ':' and CR LF, Length
                                            // becomes 19.
                                            int Ind = serialMessage.Length * 2;
                                            for (int k = Ind; k > 0; k--)
                                            {
                                                tmpMessageArray[k] = tmpMessageArray[k - 1];
                                            }
                                            tmpMessageArray[0] = (byte)':';
                                            tmpMessageArray[++Ind] = (byte)'\x0D';
                                            tmpMessageArray[++Ind] = (byte)'\x0A';
                                            serialMessage.MessageArray = tmpMessageArray;
                                            serialMessage.Length = Ind + 1;
                                            ComPort.Write(serialMessage.MessageArray, 0, serialMessage.Length);
                                            // The log skips the leading ':' and the trailing CR
                                            // LF, so only the hex characters are shown.
                                            MainWindow.dw.WriteLog("[Write Serial]: " + Encoding.ASCII.GetString(serialMessage.MessageArray, 1, serialMessage.Length - 3));
                                        }
                                        catch { }
                                    } 
                                    break;
                            }

                        }
                        catch { }
                        // The upgrade frames use 8 data bits, no parity and one stop bit,
                        // whichever mode sent the start command.
                        ParentMainWindow._COMPort.DataBits = 8;
                        ParentMainWindow._COMPort.StopBits = StopBits.One;
                        ParentMainWindow._COMPort.Parity = Parity.None;

                        Address = 0;
                        // The upgrade runs on this thread. The 2-second sleep comes before any
                        // frame is sent. If upgradeMutex cannot be taken immediately, the whole
                        // body is skipped.
                        ReadFileThread = new Thread(new ThreadStart(delegate
                            {
                                Thread.Sleep(2000);
                                StreamReader Stream = null;
                                if (upgradeMutex.WaitOne(0))
                                {
                                    upgradeStep = UpgradeStep.Init;
                                    ErrorCommunicatingWithDevice = false;
                                    // A first listener is started before any block is sent. A
                                    // "RES" it reads sets initUpgradeEvent, which the SendData
                                    // loop checks on its first step.
                                    StartReadThread();

                                    while (upgradeStep != UpgradeStep.Finished)
                                    {
                                        // Checked at the top of every state, so a communication
                                        // failure during SendData stops the loop before
                                        // ResetDevice runs.
                                        if (ErrorCommunicatingWithDevice)
                                        {
                                            break;
                                        }
                                        switch (upgradeStep)
                                        {
                                            case (UpgradeStep.Init):
                                                {
                                                    // Init resets every per-attempt counter and reopens
                                                    // the file. After a "RES" reply, the image is sent
                                                    // again from its first record at address 0x1800.
                                                    SentAddress = 0x1800;
                                                    progressBarFirmwareUpgrade.Dispatcher.BeginInvoke(new Action(delegate
                                                    {
                                                        progressBarFirmwareUpgrade.Value = 0;
                                                    }));
                                                    WritePosition = 0;
                                                    TotalBytes = 0;
                                                    FileLength = 0;
                                                    ErrorCommunicatingWithDevice = false;
                                                    CurrentPosition = 0;
                                                    ExpectedAddress = 0;
                                                    SequenceStep = IntelSequence.RecordMark;
                                                    if (Stream != null)
                                                    {
                                                        try
                                                        {
                                                            Stream.Close();
                                                        }
                                                        catch { };
                                                    }
                                                    Stream = new StreamReader(path);
                                                    upgradeStep = UpgradeStep.SendData;
                                                }
                                                break;
                                            case (UpgradeStep.SendData):
                                                {
                                                    try
                                                    {
                                                        // First pass counts characters only, to set the
                                                        // progress bar maximum; the file is then reopened to
                                                        // parse from the start.
                                                        while (!Stream.EndOfStream)
                                                        {
                                                            Stream.Read();
                                                            FileLength++;
                                                        }
                                                        Stream.Close();
                                                        Stream = new StreamReader(path);
                                                        progressBarFirmwareUpgrade.Dispatcher.BeginInvoke(new Action(delegate
                                                        {
                                                            progressBarFirmwareUpgrade.Maximum = FileLength;
                                                        }));
                                                        while (Stream.Peek() >= 0)
                                                        {
                                                            byte Buffer = 0;
                                                            // The lambda captures the CurrentPosition variable,
                                                            // so the bar shows its value at the moment the
                                                            // dispatcher runs the update.
                                                            progressBarFirmwareUpgrade.Dispatcher.BeginInvoke(new Action(delegate
                                                            {
                                                                progressBarFirmwareUpgrade.Value = CurrentPosition;
                                                            }));
                                                            if (ErrorCommunicatingWithDevice)
                                                            {
                                                                ParentMainWindow.cbLanguage.Dispatcher.BeginInvoke(new Action(delegate
                                                                {
                                                                    MessageBox.Show(LanguageClass.RetrieveString("ErrorInCommunicationWithDevice"));
                                                                }));
                                                                break;
                                                            }
                                                            // Polls without blocking. Resetting the event before
                                                            // leaving makes one "RES" cause exactly one restart.
                                                            if (initUpgradeEvent.WaitOne(0))
                                                            {
                                                                upgradeStep = UpgradeStep.Init;
                                                                initUpgradeEvent.Reset();
                                                                break;
                                                            }
                                                            switch (SequenceStep)
                                                            {
                                                                case (IntelSequence.RecordMark):
                                                                    {
                                                                        // Skips everything up to the next ':', including the
                                                                        // checksum and line ending of the previous record.
                                                                        CurrentPosition++;
                                                                        while ((Stream.Read() != ':') && (!Stream.EndOfStream))
                                                                        {
                                                                            CurrentPosition++;
                                                                        }
                                                                        // Reaching the end of the file without another
                                                                        // record pads the image with 'F' to 16384
                                                                        // characters. The exception then ends SendData and
                                                                        // moves to ResetDevice.
                                                                        if (Stream.EndOfStream)
                                                                        {
                                                                            while (TotalBytes < 16384)
                                                                            {
                                                                                WriteInStream((byte)'F');
                                                                            }
                                                                            throw new EndOfStreamException();
                                                                        }
                                                                        Length = 0;
                                                                        Address = 0;
                                                                        SequenceStep++;
                                                                    }
                                                                    break;
                                                                case (IntelSequence.Length):
                                                                    {
                                                                        // Converts one ASCII hex digit: digits minus 0x30,
                                                                        // letters minus 0x37, so 'A' gives 10. Only
                                                                        // uppercase letters convert this way.
                                                                        Buffer = (byte)Stream.Read();
                                                                        CurrentPosition++;
                                                                        if (Char.IsDigit((char)Buffer))
                                                                        {
                                                                            Buffer -= 0x30;
                                                                        }
                                                                        else { Buffer -= 0x37; }
                                                                        // Two digits form the byte count. For example, "10"
                                                                        // gives 16; a count of 0 returns to the ':' search.
                                                                        Length = Buffer * 16; /*HEX to int*/
                                                                        Buffer = (byte)Stream.Read();
                                                                        CurrentPosition++;
                                                                        if (Char.IsDigit((char)Buffer))
                                                                        {
                                                                            Buffer -= 0x30;
                                                                        }
                                                                        else { Buffer -= 0x37; }
                                                                        Length += Buffer; /*HEX to int*/
                                                                        if (Length == 0)
                                                                        {
                                                                            SequenceStep = IntelSequence.RecordMark;
                                                                        }
                                                                        else
                                                                        {
                                                                            SequenceStep++;
                                                                        }
                                                                    }
                                                                    break;
                                                                case (IntelSequence.LoadAddress):
                                                                    {
                                                                        for (int i = 0; i < 4; i++)
                                                                        {
                                                                            Buffer = (byte)Stream.Read();
                                                                            CurrentPosition++;
                                                                            if (Char.IsDigit((char)Buffer))
                                                                            {
                                                                                Buffer -= 0x30;
                                                                            }
                                                                            else { Buffer -= 0x37; }
                                                                            // Four digits form the big-endian record address.
                                                                            // For example, "0100" gives 256.
                                                                            Address += (int)(Buffer * Math.Pow(16, 3 - i));
                                                                        }
                                                                        // ExpectedAddress counts hex characters, two per
                                                                        // byte, so the gap is filled in 'F' characters. For
                                                                        // example, ExpectedAddress 0 and Address 4 add 8
                                                                        // 'F's, which is 4 bytes of 0xFF.
                                                                        while (ExpectedAddress / 2 < Address)
                                                                        {
                                                                            WriteInStream((byte)'F');
                                                                            ExpectedAddress++;
                                                                        }
                                                                        SequenceStep++;
                                                                    }
                                                                    break;
                                                                case (IntelSequence.RecordType):
                                                                    {
                                                                        Buffer = (byte)Stream.Read();
                                                                        CurrentPosition++;
                                                                        // Only the second digit of the record type is
                                                                        // checked: '1' is the Intel HEX end-of-file record,
                                                                        // '0' a data record, and any other type is skipped.
                                                                        Buffer = (byte)Stream.Read();
                                                                        CurrentPosition++;
                                                                        if (Buffer == '1')
                                                                        {
                                                                            // End-of-file record: pad to 16384 characters with
                                                                            // 'F' so the final blocks are flushed, then leave
                                                                            // SendData.
                                                                            while (TotalBytes < 16384)
                                                                            {
                                                                                WriteInStream((byte)'F');
                                                                            }
                                                                            throw new EndOfStreamException();
                                                                        }
                                                                        else
                                                                            if (Buffer == '0')
                                                                            {
                                                                                SequenceStep++;
                                                                            }
                                                                            else
                                                                            {
                                                                                SequenceStep = IntelSequence.RecordMark;
                                                                            }
                                                                    }
                                                                    break;
                                                                case (IntelSequence.DataBytes):
                                                                    // Copies the record's data characters unchanged, as
                                                                    // ASCII hex, until the image reaches Address+Length
                                                                    // bytes. For example, Address 0x100 with Length 16
                                                                    // and ExpectedAddress 0x200 copies 32 characters.
                                                                    while (ExpectedAddress / 2 < Address + Length)
                                                                    {
                                                                        Buffer = (byte)Stream.Read();
                                                                        CurrentPosition++;
                                                                        WriteInStream(Buffer);
                                                                        ExpectedAddress++;
                                                                    }
                                                                    SequenceStep++;
                                                                    break;
                                                                case (IntelSequence.Checksum):
                                                                    {
                                                                        // The two checksum characters are read and
                                                                        // discarded.
                                                                        Stream.Read();
                                                                        CurrentPosition++;
                                                                        Stream.Read();
                                                                        CurrentPosition++;
                                                                        SequenceStep = IntelSequence.RecordMark;
                                                                    }
                                                                    break;
                                                            }
                                                        }
                                                        // A "RES" restart leaves this case without setting
                                                        // ResetDevice, so the outer loop runs Init next.
                                                        if (upgradeStep == UpgradeStep.Init)
                                                        {
                                                            break;
                                                        }
                                                        progressBarFirmwareUpgrade.Dispatcher.BeginInvoke(new Action(delegate
                                                        {
                                                            progressBarFirmwareUpgrade.Value = FileLength;
                                                        }));
                                                    }
                                                    catch (EndOfStreamException) { }
                                                    // Reached after the end-of-file exception or when
                                                    // the file runs out. A communication error also gets
                                                    // here, but the loop's top check then stops before
                                                    // ResetDevice runs.
                                                    upgradeStep = UpgradeStep.ResetDevice;
                                                }
                                                break;
                                            case (UpgradeStep.ResetDevice):
                                                {
                                                    // With upgradeStep set to ResetDevice, this single
                                                    // call forces a flush, and SendMessage sends the
                                                    // short '0''2' frame.
                                                    WriteInStream((byte)'\x00');
                                                    upgradeStep = UpgradeStep.Finished;
                                                    ParentMainWindow.cbLanguage.Dispatcher.BeginInvoke(new Action(delegate
                                                    {
                                                        MessageBox.Show(LanguageClass.RetrieveString("FirmwareUpgradeFinished"));
                                                    }));
                                                }
                                                break;
                                        }
                                    }
                                    // Cleanup runs on this thread whether the loop finished or
                                    // stopped on an error: close the file, free the semaphore,
                                    // re-enable the UI and restore the port settings captured
                                    // before the upgrade.
                                    if (Stream != null)
                                    {
                                        Stream.Close();
                                    }
                                    upgradeMutex.Release();
                                    progressBarFirmwareUpgrade.Dispatcher.BeginInvoke(new Action(delegate
                                    {
                                        progressBarFirmwareUpgrade.Value = 0;
                                        btnStartUpgrade.IsEnabled = true;
                                        groupBoxChangeParameters.IsEnabled = true;
                                        groupBoxPartialCountersManagement.IsEnabled = true;
                                        gbEnergyCountersReset.IsEnabled = true;
                                        ParentMainWindow.tabItemGen.IsEnabled = true;
                                        ParentMainWindow.tabItemMeasure.IsEnabled = true;
                                        ParentMainWindow.treeView1.IsEnabled = true;
                                        btnFirmwareUpgradeOpenFile.IsEnabled = true;
                                        ParentMainWindow.toolBarIcons.IsEnabled = true;
                                        groupBoxChangeRegisterSet.IsEnabled = true;
                                    }));
                                    ParentMainWindow._COMPort.BaudRate = PreviousBaudRate;
                                    ParentMainWindow._COMPort.DataBits = PreviousDataBits;
                                    ParentMainWindow._COMPort.StopBits = PreviousStopBits;
                                    ParentMainWindow._COMPort.Parity = PreviousParity;
                                }
                            }));
                        ReadFileThread.Start();

                    }
                    catch (FileNotFoundException)
                    {
                        MessageBox.Show(LanguageClass.RetrieveString("FileNotFound"));
                        try
                        {
                            upgradeMutex.Release();
                        }
                        catch { }
                        btnStartUpgrade.IsEnabled = true;
                        groupBoxChangeParameters.IsEnabled = true;
                        groupBoxPartialCountersManagement.IsEnabled = true;
                        gbEnergyCountersReset.IsEnabled = true;
                        ParentMainWindow.tabItemGen.IsEnabled = true;
                        ParentMainWindow.tabItemMeasure.IsEnabled = true;
                        ParentMainWindow.treeView1.IsEnabled = true;
                        btnFirmwareUpgradeOpenFile.IsEnabled = true;
                        ParentMainWindow.toolBarIcons.IsEnabled = true;
                        groupBoxChangeRegisterSet.IsEnabled = true;
                        return;
                    }
                    catch (IOException)
                    {
                        // Other file access errors from the syntax check take the same recovery
                        // path as a missing file.
                        MessageBox.Show(LanguageClass.RetrieveString("ErrorFileAccess"));
                        try
                        {
                            upgradeMutex.Release();
                        }
                        catch { }
                        btnStartUpgrade.IsEnabled = true;
                        groupBoxChangeParameters.IsEnabled = true;
                        groupBoxPartialCountersManagement.IsEnabled = true;
                        gbEnergyCountersReset.IsEnabled = true;
                        ParentMainWindow.tabItemGen.IsEnabled = true;
                        ParentMainWindow.tabItemMeasure.IsEnabled = true;
                        ParentMainWindow.treeView1.IsEnabled = true;
                        btnFirmwareUpgradeOpenFile.IsEnabled = true;
                        ParentMainWindow.toolBarIcons.IsEnabled = true;
                        groupBoxChangeRegisterSet.IsEnabled = true;
                        return;
                    }
                    // Checked after ReadFileThread has been started; a closed port here shows the
                    // message and re-enables the controls.
                    if (!ParentMainWindow._COMPort.IsOpen)
                    {
                        MessageBox.Show(LanguageClass.RetrieveString("OpenComPort"));
                        try
                        {

                            upgradeMutex.Release();
                        }
                        catch { }
                        btnStartUpgrade.IsEnabled = true;
                        groupBoxChangeParameters.IsEnabled = true;
                        groupBoxPartialCountersManagement.IsEnabled = true;
                        gbEnergyCountersReset.IsEnabled = true;
                        ParentMainWindow.tabItemGen.IsEnabled = true;
                        ParentMainWindow.tabItemMeasure.IsEnabled = true;
                        ParentMainWindow.treeView1.IsEnabled = true;
                        btnFirmwareUpgradeOpenFile.IsEnabled = true;
                        ParentMainWindow.toolBarIcons.IsEnabled = true;
                        groupBoxChangeRegisterSet.IsEnabled = true;
                        return;
                    }
                }
                else
                {
                    // path is empty when no file was chosen or the dialog was cancelled.
                    MessageBox.Show(LanguageClass.RetrieveString("NoFileSelected"));
                    return;
                }
            }
            else
            {
                // Nothing is checked or sent while the parent's port is closed.
                MessageBox.Show(LanguageClass.RetrieveString("OpenComPort"));
            }
        }
    }
}
