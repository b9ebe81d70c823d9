using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Xml;
using System.Xml.Linq;

namespace ModbusMaster
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml. Hosts the setup, measure and device setup panels and
    /// runs every Modbus exchange with the devices.
    /// </summary>
    public partial class MainWindow : Window, IUserControlNotification
    {
        #region Variables

        /// <summary>
        /// The program's serial port; SerialComPort is the same object.
        /// </summary>
        public SerialPort _COMPort = new SerialPort();
        public static SerialPort SerialComPort;
        /// <summary>
        /// The applied port name and baud rate.
        /// </summary>
        public static SetupParameters _AppSetupParameters = new SetupParameters();
        public static DebugWindow dw;
        /// <summary>
        /// Polls the registers of the shown page until it is aborted.
        /// </summary>
        public static Thread QueryThread;
        /// <summary>
        /// Runs one serial exchange; it is started by SendMessageOverSerial so the caller can join it.
        /// </summary>
        public static Thread SerialPortWriteThread;
        private static Thread SerialPortReadThread;
        /// <summary>
        /// Held by a serial exchange from its first try to its last.
        /// </summary>
        public static Semaphore SerialPortMutex = new Semaphore(1, 1);
        /// <summary>
        /// Held while a frame is written to the port.
        /// </summary>
        public static Semaphore SerialPortWriteMutex = new Semaphore(1, 1);
        /// <summary>
        /// The last checked serial reply and its length. In ASCII mode the text is already turned
        /// back into bytes, so ReceivedData[1] is always the function code.
        /// </summary>
        public int ReceivedBytes;
        public byte[] ReceivedData = new byte[256];

        private static readonly string AppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\ModbusMaster";
        private static readonly string ConfigFilePath = AppDataFolder + "\\Config.xml";
        private static readonly string LanguageFilePath = AppDataFolder + "\\Languages.xml";

        private SerialSetup serialSetup;
        private DeviceSetup deviceSetup;
        private ConnectionParametersWindow connectionParametersWindow;
        private Measure measure;
        private List<Device> DeviceList = new List<Device>();
        private Device SelectedDevice;
        /// <summary>
        /// Set while LanguageClass.ApplyLanguage runs, since it writes cbLanguage.Text itself.
        /// </summary>
        private bool _ApplyingLanguage;
        private TcpClient _TCPClient;
        private int _TransactionID;
        private Label[] _PartialCounterLabels = new Label[10];
        private Ellipse[] _PartialCounterEllipses = new Ellipse[10];
        private Ellipse[] _OutOfRangeEllipses = new Ellipse[40];
        #endregion

        #region Constructor

        public MainWindow()
        {
            InitializeComponent();
            SerialComPort = _COMPort;
            // LanguageClass reads the language file only from the common application data folder.
            Directory.CreateDirectory(AppDataFolder);
            if (!File.Exists(LanguageFilePath))
            {
                File.Copy(AppDomain.CurrentDomain.BaseDirectory + "Languages.xml", LanguageFilePath);
            }

            dw = new DebugWindow();
            dw.Closing += DebugWindow_Closing;
            deviceSetup = new DeviceSetup(this, this);
            connectionParametersWindow = new ConnectionParametersWindow(this, deviceSetup, this);
            serialSetup = new SerialSetup(this, _AppSetupParameters);
            measure = new Measure(this);
            tabItemGen.Content = serialSetup;
            tabItemDeviceSetup.Content = deviceSetup;

            ConfigFile(null, null, false, DeviceList);
            foreach (Device device in DeviceList)
            {
                AddDeviceNode(device);
            }

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            using (FileStream fs = new FileStream(LanguageFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                xmlDoc.Load(fs);
            }
            foreach (XmlNode language in xmlDoc.GetElementsByTagName("LANGUAGES")[0].ChildNodes)
            {
                // The same spelling that LanguageClass.ApplyLanguage writes into cbLanguage.Text.
                if (IsFENMETROVersion())
                    cbLanguage.Items.Add(char.ToUpper(language.Name[0]) + language.Name.Substring(1).ToLower());
                else
                    cbLanguage.Items.Add(language.Name);
                if (language.InnerText == "YES")
                {
                    LanguageClass.Language = language.Name;
                }
            }
            ApplyLanguage();
            UpdateConnectButton();
            Setup.IsSelected = true;
        }
        #endregion

        #region Methods

        /// <summary>
        /// True only in a build with the FENMETRO symbol.
        /// </summary>
        public bool IsFENMETROVersion()
        {
#if FENMETRO
            return true;
#else
            return false;
#endif
        }

        /// <summary>
        /// Stores the port, adds, updates or removes a device by name, or fills DeviceList with the
        /// stored devices, in one XML file beside Languages.xml. Each argument left null is skipped.
        /// </summary>
        public static void ConfigFile(SerialPort ComPort, Device SettedDevice, bool RemoveDevice, List<Device> DeviceList)
        {
            XDocument config;
            try
            {
                config = XDocument.Load(ConfigFilePath);
            }
            catch
            {
                config = new XDocument(new XElement("CONFIG"));
            }

            if (ComPort != null)
            {
                config.Root.SetElementValue("PORTNAME", ComPort.PortName);
                config.Root.SetElementValue("BAUDRATE", ComPort.BaudRate);
            }

            if (SettedDevice != null)
            {
                XElement stored = config.Root.Elements("DEVICE").FirstOrDefault(entry => (string)entry.Element("NAME") == SettedDevice.Name);
                XElement updated = new XElement("DEVICE",
                    new XElement("NAME", SettedDevice.Name),
                    new XElement("MODBUSADDRESS", SettedDevice.ModbusAddress),
                    new XElement("MODBUSMODE", SettedDevice.ModbusMode),
                    new XElement("TCPPORT", SettedDevice.TCPPort),
                    new XElement("IPADDRESS", Convert.ToString(SettedDevice.IPAddress)));
                if (RemoveDevice)
                {
                    if (stored != null)
                        stored.Remove();
                }
                else if (stored != null)
                {
                    stored.ReplaceWith(updated);
                }
                else
                {
                    config.Root.Add(updated);
                }
            }

            if (DeviceList != null)
            {
                foreach (XElement entry in config.Root.Elements("DEVICE"))
                {
                    // An entry that can't be read is left out.
                    try
                    {
                        Device device = new Device();
                        device.Name = (string)entry.Element("NAME");
                        device.ModbusAddress = (byte)(int)entry.Element("MODBUSADDRESS");
                        device.ModbusMode = (Device.ModbusModes)Enum.Parse(typeof(Device.ModbusModes), (string)entry.Element("MODBUSMODE"));
                        device.TCPPort = (int)entry.Element("TCPPORT");
                        device.IPAddress = IPAddress.Parse((string)entry.Element("IPADDRESS"));
                        DeviceList.Add(device);
                    }
                    catch
                    {
                    }
                }
            }

            if (ComPort != null || SettedDevice != null)
            {
                Directory.CreateDirectory(AppDataFolder);
                config.Save(ConfigFilePath);
            }
        }

        /// <summary>
        /// The stored port name and baud rate, or null when none is stored.
        /// </summary>
        public static SerialPort GetComPortFromConfigFile()
        {
            try
            {
                XElement root = XDocument.Load(ConfigFilePath).Root;
                if (root.Element("PORTNAME") == null)
                {
                    return null;
                }
                SerialPort ComPort = new SerialPort();
                ComPort.PortName = (string)root.Element("PORTNAME");
                ComPort.BaudRate = (int)root.Element("BAUDRATE");
                return ComPort;
            }
            catch
            {
                return null;
            }
        }

        public void SetSerialCOMPortParameters(string PortName, int BaudRate)
        {
            _AppSetupParameters.COMPortName = PortName;
            _AppSetupParameters.COMBaudRate = BaudRate;
            bool wasOpen = _COMPort.IsOpen;
            try
            {
                if (wasOpen)
                {
                    StopPolling();
                    _COMPort.Close();
                }
                _COMPort.PortName = PortName;
                _COMPort.BaudRate = BaudRate;
                if (wasOpen)
                {
                    _COMPort.Open();
                    RestartPolling();
                }
            }
            catch
            {
                MessageBox.Show(LanguageClass.RetrieveString("ComPortOpenError") + " " + PortName);
            }
            UpdateConnectButton();
            ConfigFile(_COMPort, null, false, null);
        }

        /// <summary>
        /// The device has already been changed in place and stored by ConnectionParametersWindow.
        /// </summary>
        public void SetCommunicationDeviceParameters(Device SettedDevice)
        {
            foreach (TreeViewItem item in Devices.Items)
            {
                if (item.Tag == SettedDevice)
                {
                    UpdateDeviceNode(item);
                }
            }
            RestartPolling();
        }

        /// <summary>
        /// Starts QueryThread for one register group of the device: group -1 identifies the device
        /// once for DeviceSetup; any other group is polled until the thread is aborted. A null
        /// device, or a closed port in RTU or ASCII mode, starts nothing.
        /// </summary>
        public void QueryDevice(Device _MeasDevice, int CurrentGroup)
        {
            StopPolling();
            if ((_MeasDevice == null) || ((_MeasDevice.ModbusMode != Device.ModbusModes.MODBUSTCP) && !_COMPort.IsOpen))
            {
                return;
            }

            QueryThread = new Thread(new ThreadStart(delegate
            {
                try
                {
                    if ((CurrentGroup == -1) || !_MeasDevice.communication_active)
                    {
                        bool hasRegisterSet = IdentifyDevice(_MeasDevice);
                        if (CurrentGroup == -1)
                        {
                            // Device Setup's own Modbus TCP writes may need the device's only
                            // connection.
                            CloseTCPClient();
                            if (hasRegisterSet)
                                deviceSetup.EnableRegSetChanging();
                            else
                                deviceSetup.DisableRegSetChanging();
                            return;
                        }
                    }

                    while (true)
                    {
                        Device.ModbusRegisterGroup group = _MeasDevice.ModbusRegisterGroups[CurrentGroup];
                        if (group.Start == -1)
                        {
                            return;
                        }
                        for (int i = group.Start; (i <= group.End) && (i < _MeasDevice.MBRegisters.Length); i++)
                        {
                            Device.ModbusRegister register = _MeasDevice.MBRegisters[i];
                            if ((register.Parameter == "Reserved") || (register.functionCode == Message.FunctionCode.PresetMultipleRegisters))
                            {
                                continue;
                            }
                            if (_MeasDevice.ModbusMode == Device.ModbusModes.MODBUSTCP)
                            {
                                byte[] reply = ExchangeOverTCP(_MeasDevice, ReadRequestOverTCP(_MeasDevice, i, register));
                                if (reply != null)
                                {
                                    ShowRegisterValue(_MeasDevice, i, reply, 9);
                                }
                            }
                            else
                            {
                                SendMessageOverSerial(new SerialMessage(_MeasDevice.ModbusAddress, i, register.functionCode, register.Address,
                                    register.SizeInWords, 0, null), _MeasDevice, i, CurrentGroup, true, 1);
                                SerialPortWriteThread.Join();
                            }
                        }
                        Thread.Sleep(200);
                    }
                }
                catch
                {
                }
            }));
            QueryThread.IsBackground = true;
            QueryThread.Start();
        }

        /// <summary>
        /// Ends the read thread of the running serial exchange.
        /// </summary>
        public static void ReadThreadAbort()
        {
            if (SerialPortReadThread != null)
            {
                SerialPortReadThread.Abort();
            }
        }

        /// <summary>
        /// Starts SerialPortWriteThread, which sends the message framed for the device's mode (RTU
        /// or ASCII) with up to Repeats tries until a checked reply arrives. The reply is left in
        /// ReceivedData and ReceivedBytes, and with ShowValue it is shown for RegisterIndex.
        /// </summary>
        public void SendMessageOverSerial(SerialMessage Message, Device MeasDevice, int RegisterIndex, int CurrentGroup, bool ShowValue, int Repeats)
        {
            SerialPortWriteThread = new Thread(new ThreadStart(delegate
            {
                // The semaphores may be replaced while this thread runs: each is released on the
                // instance it was taken on.
                Semaphore portMutex = SerialPortMutex;
                portMutex.WaitOne();
                try
                {
                    bool ascii = (MeasDevice.ModbusMode == Device.ModbusModes.ASCII);
                    byte[] frame;
                    string sentText;
                    if (ascii)
                    {
                        // ':' + hex text of frame and LRC + CR LF; SerialMessage's own buffer is too
                        // small for the text.
                        byte LRC = 0;
                        GetLRC(Message.MessageArray, Message.Length, ref LRC);
                        sentText = ToHex(Message.MessageArray, Message.Length) + LRC.ToString("X2");
                        frame = Encoding.ASCII.GetBytes(":" + sentText + "\r\n");
                    }
                    else
                    {
                        byte[] CRC = new byte[2];
                        GetCRC(Message.MessageArray, Message.Length, ref CRC);
                        frame = new byte[Message.Length + 2];
                        Array.Copy(Message.MessageArray, frame, Message.Length);
                        frame[Message.Length] = CRC[0];
                        frame[Message.Length + 1] = CRC[1];
                        sentText = ToHex(frame, frame.Length);
                    }

                    for (int attempt = 0; attempt < Repeats; attempt++)
                    {
                        Semaphore writeMutex = SerialPortWriteMutex;
                        writeMutex.WaitOne();
                        try
                        {
                            // RTU: 8 data bits, no parity, one stop bit. ASCII: 7 data bits, even
                            // parity, two stop bits.
                            _COMPort.DataBits = ascii ? 7 : 8;
                            _COMPort.Parity = ascii ? Parity.Even : Parity.None;
                            _COMPort.StopBits = ascii ? StopBits.Two : StopBits.One;
                            _COMPort.DiscardInBuffer();
                            _COMPort.Write(frame, 0, frame.Length);
                        }
                        finally
                        {
                            writeMutex.Release();
                        }
                        dw.WriteLog("[Write Serial]: " + sentText);

                        byte[] reply = new byte[256];
                        int replyLength = 0;
                        SerialPortReadThread = new Thread(new ThreadStart(delegate
                        {
                            try
                            {
                                replyLength = ReadSerialReply(Message, ascii, reply);
                            }
                            catch
                            {
                            }
                        }));
                        SerialPortReadThread.IsBackground = true;
                        SerialPortReadThread.Start();
                        SerialPortReadThread.Join();
                        if (replyLength > 0)
                        {
                            ReceivedData = reply;
                            ReceivedBytes = replyLength;
                            if (ShowValue)
                            {
                                ShowRegisterValue(MeasDevice, RegisterIndex, reply, 3);
                            }
                            break;
                        }
                    }
                }
                catch
                {
                }
                finally
                {
                    portMutex.Release();
                }
            }));
            SerialPortWriteThread.IsBackground = true;
            SerialPortWriteThread.Start();
        }

        /// <summary>
        /// Reads one reply into Reply (ASCII text turned back into bytes) and returns its length,
        /// or 0 when nothing came within a second of the last byte or the reply fails its CRC or
        /// LRC, address or function check.
        /// </summary>
        private int ReadSerialReply(SerialMessage Request, bool Ascii, byte[] Reply)
        {
            byte[] received = new byte[2 * Reply.Length + 4];
            int count = 0;
            DateTime timeout = DateTime.Now.AddSeconds(1);
            while ((DateTime.Now < timeout) && (count < received.Length) && !IsSerialReplyComplete(received, count, Ascii))
            {
                if (_COMPort.BytesToRead > 0)
                {
                    count += _COMPort.Read(received, count, Math.Min(_COMPort.BytesToRead, received.Length - count));
                    timeout = DateTime.Now.AddSeconds(1);
                }
                else
                {
                    Thread.Sleep(5);
                }
            }
            if (count == 0)
            {
                return 0;
            }

            int length = 0;
            if (Ascii)
            {
                string text = Encoding.ASCII.GetString(received, 0, count);
                dw.WriteLog("[Read Serial]: " + text.Trim(':', '\r', '\n'));
                int start = text.IndexOf(':');
                int end = text.IndexOf("\r\n", start + 1);
                if ((start == -1) || (end == -1) || ((end - start - 1) % 2 != 0))
                {
                    return 0;
                }
                byte sum = 0;
                try
                {
                    for (int i = start + 1; i < end; i += 2)
                    {
                        Reply[length] = Convert.ToByte(text.Substring(i, 2), 16);
                        sum += Reply[length++];
                    }
                }
                catch
                {
                    return 0;
                }
                // Data and LRC add up to 0.
                if ((length < 3) || (sum != 0))
                {
                    return 0;
                }
            }
            else
            {
                dw.WriteLog("[Read Serial]: " + ToHex(received, count));
                if ((count < 5) || (count > Reply.Length))
                {
                    return 0;
                }
                byte[] CRC = new byte[2];
                GetCRC(received, count - 2, ref CRC);
                if ((CRC[0] != received[count - 2]) || (CRC[1] != received[count - 1]))
                {
                    return 0;
                }
                Array.Copy(received, Reply, count);
                length = count;
            }

            if ((Reply[0] != Request.MessageArray[0]) || ((Reply[1] & 0x7F) != Request.MessageArray[1]))
            {
                return 0;
            }
            return length;
        }

        /// <summary>
        /// ASCII: the line has ended. RTU: the length that the function code and byte count give.
        /// </summary>
        private static bool IsSerialReplyComplete(byte[] Received, int Count, bool Ascii)
        {
            if (Ascii)
            {
                return (Count > 1) && (Received[Count - 1] == '\n');
            }
            if (Count < 3)
            {
                return false;
            }
            if ((Received[1] & 0x80) != 0)
            {
                return Count >= 5;
            }
            if (Received[1] <= (byte)Message.FunctionCode.ReadInputRegister)
            {
                return Count >= 5 + Received[2];
            }
            return Count >= 8;
        }

        /// <summary>
        /// Sends a Modbus TCP request to the device's IP address and port and returns the reply,
        /// or null when there is none or it doesn't match the request.
        /// </summary>
        private byte[] ExchangeOverTCP(Device MeasDevice, TCPMessage Request)
        {
            try
            {
                if (_TCPClient == null)
                {
                    TcpClient client = new TcpClient();
                    if (!client.ConnectAsync(MeasDevice.IPAddress, MeasDevice.TCPPort).Wait(2000))
                    {
                        client.Close();
                        return null;
                    }
                    client.ReceiveTimeout = 1000;
                    _TCPClient = client;
                }
                NetworkStream stream = _TCPClient.GetStream();
                stream.Write(Request.MessageArray, 0, Request.Length);
                dw.WriteLog("[Write TCP]: " + ToHex(Request.MessageArray, Request.Length));

                // The header's length field counts the bytes that follow it.
                byte[] reply = new byte[262];
                int count = 0;
                int length = 6;
                while (count < length)
                {
                    int read = stream.Read(reply, count, length - count);
                    if (read == 0)
                    {
                        throw new IOException();
                    }
                    count += read;
                    if (count == 6)
                    {
                        length = Math.Min(6 + ((reply[4] << 8) | reply[5]), 260);
                    }
                }
                dw.WriteLog("[Read TCP]: " + ToHex(reply, count));
                if ((count < 9) || (((reply[0] << 8) | reply[1]) != Request.TransactionID) || (reply[6] != Request.UnitID)
                    || ((reply[7] & 0x7F) != (byte)Request.functionCode))
                {
                    return null;
                }
                return reply;
            }
            catch
            {
                CloseTCPClient();
                return null;
            }
        }

        private void CloseTCPClient()
        {
            TcpClient client = _TCPClient;
            _TCPClient = null;
            if (client != null)
            {
                client.Close();
            }
        }

        /// <summary>
        /// A read request for one table entry; the unit id is the device's Modbus address.
        /// </summary>
        private TCPMessage ReadRequestOverTCP(Device MeasDevice, int RegisterIndex, Device.ModbusRegister Register)
        {
            byte[] data = { (byte)(Register.Address >> 8), (byte)Register.Address, 0, Register.SizeInWords };
            _TransactionID = (_TransactionID + 1) & 0xFFFF;
            return new TCPMessage(RegisterIndex, _TransactionID, data.Length, MeasDevice.ModbusAddress, Register.functionCode, data);
        }

        /// <summary>
        /// Reads one table entry and returns its words, or null without a valid data reply.
        /// </summary>
        private ushort[] ReadEntry(Device MeasDevice, Device.ModbusRegister Entry)
        {
            byte[] reply;
            int dataStart;
            if (MeasDevice.ModbusMode == Device.ModbusModes.MODBUSTCP)
            {
                reply = ExchangeOverTCP(MeasDevice, ReadRequestOverTCP(MeasDevice, 0, Entry));
                dataStart = 9;
            }
            else
            {
                ReceivedBytes = 0;
                SendMessageOverSerial(new SerialMessage(MeasDevice.ModbusAddress, 0, Entry.functionCode, Entry.Address, Entry.SizeInWords, 0, null),
                    MeasDevice, 0, 0, false, 1);
                SerialPortWriteThread.Join();
                reply = (ReceivedBytes > 0) ? ReceivedData : null;
                dataStart = 3;
            }
            if (!IsDataReply(reply, dataStart, Entry))
            {
                return null;
            }
            return ModbusUtil.DecodeUshorts(reply, (ushort)dataStart, Entry.SizeInWords);
        }

        /// <summary>
        /// A reply that is no exception and holds the byte count the entry asks for.
        /// </summary>
        private static bool IsDataReply(byte[] Reply, int DataStart, Device.ModbusRegister Entry)
        {
            if ((Reply == null) || ((Reply[DataStart - 2] & 0x80) != 0))
            {
                return false;
            }
            if (Entry.functionCode == Message.FunctionCode.ReadCoil)
            {
                return Reply[DataStart - 1] == (Entry.SizeInWords + 7) / 8;
            }
            return Reply[DataStart - 1] == Entry.SizeInWords * 2;
        }

        /// <summary>
        /// Reads the type, register set, COM module serial number and firmware and the sign mode
        /// from the tables' own registers. Returns true when the device has a register set.
        /// </summary>
        private bool IdentifyDevice(Device MeasDevice)
        {
            Device.InstrumentType previousType = MeasDevice.InstrType;
            Device.ModbusRegister[] previousTable = MeasDevice.MBRegisters;
            bool answered = false;

            // TYPE CODE: the enum's values 1 to 4 are the type codes.
            ushort[] words = ReadEntry(MeasDevice, Device.MBRegistersEC_40A[FindEntry(Device.MBRegistersEC_40A, "TYPE CODE")]);
            if (words != null)
            {
                answered = true;
                if ((words[0] >= 1) && (words[0] <= 4))
                {
                    MeasDevice.InstrType = (Device.InstrumentType)words[0];
                }
            }

            // REGISTER SET, the last entry of each table: 0 picks the Old table, 1 the New one.
            Device.ModbusRegister[] oldTable = Device.MBRegistersOld;
            Device.ModbusRegister[] newTable = Device.MBRegistersNew;
            if (MeasDevice.InstrType == Device.InstrumentType.EC_1Ph_80A)
            {
                oldTable = Device.MBRegistersOld_1ph_80A;
                newTable = Device.MBRegistersNew_1ph_80A;
            }
            else if (MeasDevice.InstrType == Device.InstrumentType.EC_1Ph_40A)
            {
                oldTable = Device.MBRegistersOld_1ph_40A;
                newTable = Device.MBRegistersNew_1ph_40A;
            }
            bool hasRegisterSet = false;
            Device.ModbusRegister[][] tables = (MeasDevice.MBRegisters == oldTable) ? new[] { oldTable, newTable } : new[] { newTable, oldTable };
            foreach (Device.ModbusRegister[] table in tables)
            {
                words = ReadEntry(MeasDevice, table[table.Length - 1]);
                if (words != null)
                {
                    answered = true;
                    ulong registerSet = WordsToNumber(words);
                    if (registerSet <= 1)
                    {
                        MeasDevice.MBRegisters = (registerSet == 0) ? oldTable : newTable;
                        hasRegisterSet = true;
                        break;
                    }
                }
            }
            if (!hasRegisterSet && (MeasDevice.InstrType == Device.InstrumentType.EC_1Ph_40A))
            {
                MeasDevice.MBRegisters = Device.MBRegistersEC_40A;
            }
            MeasDevice.UpdateModbusRegisterGroups();

            // A device that gave no answer so far is not asked further.
            int index = answered ? FindEntry(MeasDevice.MBRegisters, "SN(COM)") : -1;
            if ((index != -1) && ((words = ReadEntry(MeasDevice, MeasDevice.MBRegisters[index])) != null))
            {
                answered = true;
                MeasDevice.COMSerialNumber = WordsToText(words);
                // The third character gives the processor, as InputSerialNumber decides it.
                if (MeasDevice.COMSerialNumber.Length > 2)
                {
                    switch (MeasDevice.COMSerialNumber[2])
                    {
                        case '0': MeasDevice.ProcType = Device.ProcessorType.J11; break;
                        case '1': MeasDevice.ProcType = Device.ProcessorType.J13; break;
                    }
                }
            }
            index = answered ? FindEntry(MeasDevice.MBRegisters, "FW REL(COM)") : -1;
            if ((index != -1) && ((words = ReadEntry(MeasDevice, MeasDevice.MBRegisters[index])) != null))
            {
                answered = true;
                MeasDevice.fw_ver = (int)WordsToNumber(words);
            }
            index = answered ? FindEntry(MeasDevice.MBRegisters, "NEG_VAL_REPRESENTATION") : -1;
            if ((index != -1) && ((words = ReadEntry(MeasDevice, MeasDevice.MBRegisters[index])) != null))
            {
                answered = true;
                MeasDevice.signMode = (words[0] == 1) ? Device.SignMode.TwosComplement : Device.SignMode.SignBit;
            }
            if (answered)
            {
                MeasDevice.communication_active = true;
            }

            if ((MeasDevice.InstrType != previousType) || (MeasDevice.MBRegisters != previousTable))
            {
                this.Dispatcher.Invoke(new Action(delegate
                {
                    deviceSetup.UpdateSupportedModbusModes(MeasDevice.InstrType);
                    deviceSetup.UpdateSupportedBaudrates(MeasDevice.InstrType);
                    if (MeasDevice == SelectedDevice)
                    {
                        NewMeasure(MeasDevice);
                        ApplyLanguage();
                    }
                }));
            }
            return hasRegisterSet;
        }

        private static int FindEntry(Device.ModbusRegister[] Table, string Parameter)
        {
            for (int i = 0; i < Table.Length; i++)
            {
                if (Table[i].Parameter == Parameter)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Shows a reply on the measure page as "&lt;Parameter&gt; &lt;integer&gt; [&lt;unit&gt;]";
        /// the coils and the partial counters' states are shown by name beside coloured ellipses.
        /// </summary>
        private void ShowRegisterValue(Device MeasDevice, int RegisterIndex, byte[] Reply, int DataStart)
        {
            Device.ModbusRegister register = MeasDevice.MBRegisters[RegisterIndex];
            Measure shownMeasure = measure;
            if (!IsDataReply(Reply, DataStart, register))
            {
                return;
            }

            if (register.functionCode == Message.FunctionCode.ReadCoil)
            {
                bool[] coils = ModbusUtil.DecodeBits(Reply, (ushort)DataStart, register.SizeInWords);
                bool[] states = new bool[Device.CoilBits.Length];
                for (int i = 0; i < states.Length; i++)
                {
                    states[i] = coils[Device.CoilBitsPosition[i]];
                }
                // The coil rows carry the names, so the entry's own label is left empty.
                shownMeasure.SetValues(string.Empty, RegisterIndex);
                ShowStates(ModbusMaster.Measure.OutOfRangeCoilGrid, 0, ModbusMaster.Measure.OutOfRangeLabels, _OutOfRangeEllipses, Device.CoilBits, states, Brushes.Red, Brushes.LightGreen);
                return;
            }

            ushort[] words = ModbusUtil.DecodeUshorts(Reply, (ushort)DataStart, register.SizeInWords);
            string text;
            if ((register.Parameter == "SERIAL NUMBER") || (register.Parameter == "SN(COM)"))
            {
                text = register.Parameter + " " + WordsToText(words);
            }
            else
            {
                text = register.Parameter + " " + WordsToValue(words, register.Sign, MeasDevice.signMode).ToString();
                if (register.MeasureUnit.Length > 0)
                {
                    text += " [" + register.MeasureUnit + "]";
                }
            }
            if (register.Parameter == "PARTIAL EC")
            {
                // One bit for each partial counter, in the order of the names; the list starts in
                // the row under PARTIAL EC on the Other 1 page.
                ulong value = WordsToNumber(words);
                string[] names = (MeasDevice.MBRegisters == Device.MBRegistersEC_40A) ? Device.PartialCountersEC_40A : Device.PartialCounters;
                bool[] states = new bool[names.Length];
                for (int i = 0; i < states.Length; i++)
                {
                    states[i] = ((value >> i) & 1) != 0;
                }
                ShowStates(ModbusMaster.Measure._gridEcInfo, 21, _PartialCounterLabels, _PartialCounterEllipses, names, states, Brushes.LightGreen, Brushes.LightGray);
            }
            shownMeasure.SetValues(text, RegisterIndex);
        }

        /// <summary>
        /// Puts a label and an ellipse for each name into the page's rows from FirstRow on. The
        /// measure page re-layout removes the first label or ellipse of a row, so they are put back
        /// here each time.
        /// </summary>
        private void ShowStates(Grid Page, int FirstRow, Label[] Labels, Ellipse[] Ellipses, string[] Names, bool[] States, Brush SetBrush, Brush ClearBrush)
        {
            this.Dispatcher.Invoke(new Action(delegate
            {
                if (Page == null)
                {
                    return;
                }
                for (int i = 0; (i < Names.Length) && (FirstRow + i < Page.Children.Count); i++)
                {
                    Grid row = (Grid)Page.Children[FirstRow + i];
                    if (Labels[i] == null)
                    {
                        Labels[i] = new Label();
                        Labels[i].Margin = new Thickness(25, 0, 0, 0);
                    }
                    if (Ellipses[i] == null)
                    {
                        Ellipses[i] = new Ellipse();
                        Ellipses[i].Width = 12;
                        Ellipses[i].Height = 12;
                        Ellipses[i].Stroke = Brushes.Black;
                        Ellipses[i].HorizontalAlignment = HorizontalAlignment.Left;
                        Ellipses[i].Margin = new Thickness(8, 0, 0, 0);
                    }
                    Labels[i].Content = Names[i];
                    Ellipses[i].Fill = States[i] ? SetBrush : ClearBrush;
                    foreach (FrameworkElement element in new FrameworkElement[] { Labels[i], Ellipses[i] })
                    {
                        if (element.Parent != row)
                        {
                            if (element.Parent is Panel)
                            {
                                ((Panel)element.Parent).Children.Remove(element);
                            }
                            row.Children.Add(element);
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Words high first, as one unsigned number.
        /// </summary>
        private static ulong WordsToNumber(ushort[] Words)
        {
            ulong value = 0;
            foreach (ushort word in Words)
            {
                value = (value << 16) | word;
            }
            return value;
        }

        /// <summary>
        /// A signed entry is decoded by the device's sign mode: SignBit keeps the magnitude below
        /// the top bit, TwosComplement subtracts 2 to the number of bits.
        /// </summary>
        private static decimal WordsToValue(ushort[] Words, bool Sign, Device.SignMode signMode)
        {
            ulong raw = WordsToNumber(Words);
            ulong topBit = 1UL << (Words.Length * 16 - 1);
            if (!Sign || ((raw & topBit) == 0))
            {
                return raw;
            }
            if (signMode == Device.SignMode.SignBit)
            {
                return -(decimal)(raw & ~topBit);
            }
            return (decimal)raw - 2 * (decimal)topBit;
        }

        /// <summary>
        /// Two ASCII characters per word, high byte first.
        /// </summary>
        private static string WordsToText(ushort[] Words)
        {
            StringBuilder text = new StringBuilder();
            foreach (ushort word in Words)
            {
                text.Append((char)(word >> 8));
                text.Append((char)(word & 0xFF));
            }
            return text.ToString().Replace("\0", "").Trim();
        }

        private static string ToHex(byte[] Data, int Length)
        {
            return BitConverter.ToString(Data, 0, Length).Replace("-", "");
        }

        /// <summary>
        /// Modbus RTU CRC-16 of the first Length bytes, low byte in CRC[0].
        /// </summary>
        public void GetCRC(byte[] Message, int Length, ref byte[] CRC)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < Length; i++)
            {
                crc ^= Message[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 0x0001) != 0)
                        crc = (ushort)((crc >> 1) ^ 0xA001);
                    else
                        crc >>= 1;
                }
            }
            CRC[0] = (byte)(crc & 0xFF);
            CRC[1] = (byte)(crc >> 8);
        }

        /// <summary>
        /// Modbus ASCII LRC of the first Length bytes: the two's complement of their sum.
        /// </summary>
        public void GetLRC(byte[] Message, int Length, ref byte LRC)
        {
            byte sum = 0;
            for (int i = 0; i < Length; i++)
            {
                sum += Message[i];
            }
            LRC = (byte)(-sum);
        }

        /// <summary>
        /// Aborts the polling and the serial exchange and closes the Modbus TCP connection.
        /// </summary>
        private void StopPolling()
        {
            try
            {
                if (QueryThread != null)
                    QueryThread.Abort();
                if (SerialPortWriteThread != null)
                    SerialPortWriteThread.Abort();
                ReadThreadAbort();
            }
            catch
            {
            }
            SerialPortMutex = new Semaphore(1, 1);
            SerialPortWriteMutex = new Semaphore(1, 1);
            CloseTCPClient();
        }

        /// <summary>
        /// Polls the measure page of the selected device again, unless Device Setup is shown.
        /// </summary>
        private void RestartPolling()
        {
            if ((SelectedDevice != null) && !tabItemDeviceSetup.IsSelected && (measure.tabControlGroups.SelectedIndex >= 0))
            {
                QueryDevice(SelectedDevice, measure.tabControlGroups.SelectedIndex);
            }
        }

        /// <summary>
        /// A Measure can be laid out only once: its own Loaded pass makes the rows, the second
        /// call attaches the labels by the device's groups, and that is repeated each time the
        /// tab is shown again.
        /// </summary>
        private void NewMeasure(Device MeasDevice)
        {
            Measure newMeasure = new Measure(this);
            newMeasure.SetDevice(MeasDevice);
            newMeasure.Loaded += delegate
            {
                newMeasure.UserControl_Loaded(MeasDevice, null);
            };
            measure = newMeasure;
            tabItemMeasure.Content = newMeasure;
        }

        private void ApplyLanguage()
        {
            _ApplyingLanguage = true;
            try
            {
                LanguageClass.ApplyLanguage(LanguageClass.Language, this, serialSetup, deviceSetup, measure, connectionParametersWindow);
            }
            finally
            {
                _ApplyingLanguage = false;
            }
        }

        /// <summary>
        /// ApplyLanguage writes only the tooltip for the port state of that moment.
        /// </summary>
        private void UpdateConnectButton()
        {
            buttonConnectImage.Source = new BitmapImage(new Uri("pack://application:,,,/Images/" + (_COMPort.IsOpen ? "disconnect.png" : "connect.png")));
            buttonConnect.ToolTip = LanguageClass.RetrieveString(_COMPort.IsOpen ? "buttonDisconnectImage" : "buttonConnectImage");
            buttonConnectImage.ToolTip = buttonConnect.ToolTip;
        }

        private void AddDeviceNode(Device NewDevice)
        {
            TreeViewItem item = new TreeViewItem();
            item.Tag = NewDevice;
            MenuItem deleteItem = new MenuItem();
            deleteItem.Header = LanguageClass.RetrieveString("DeleteToolTip");
            deleteItem.Click += delegate
            {
                RemoveDevice(item);
            };
            item.ContextMenu = new ContextMenu();
            item.ContextMenu.Items.Add(deleteItem);
            UpdateDeviceNode(item);
            Devices.Items.Add(item);
            Devices.IsExpanded = true;
        }

        private void UpdateDeviceNode(TreeViewItem item)
        {
            Device device = (Device)item.Tag;
            item.Header = device.Name;
            if (device.ModbusMode == Device.ModbusModes.MODBUSTCP)
                item.ToolTip = "Modbus TCP " + device.IPAddress + ":" + device.TCPPort;
            else
                item.ToolTip = device.ModbusMode + " " + device.ModbusAddress.ToString("X2");
        }

        private void RemoveDevice(TreeViewItem item)
        {
            Device device = (Device)item.Tag;
            bool wasSelected = (device == SelectedDevice);
            DeviceList.Remove(device);
            Devices.Items.Remove(item);
            ConfigFile(null, device, true, null);
            if (wasSelected)
            {
                Setup.IsSelected = true;
            }
        }

        private void ShowSetup()
        {
            StopPolling();
            SelectedDevice = null;
            tabItemGen.Content = serialSetup;
            tabItemGen.IsSelected = true;
            tabItemMeasure.Visibility = Visibility.Collapsed;
            tabItemDeviceSetup.Visibility = Visibility.Collapsed;
            ApplyLanguage();
        }

        private void ShowDevice(Device device)
        {
            StopPolling();
            SelectedDevice = device;
            NewMeasure(device);
            deviceSetup.SetDevice(device);
            deviceSetup.UpdateSupportedModbusModes(device.InstrType);
            deviceSetup.UpdateSupportedBaudrates(device.InstrType);
            tabItemGen.Content = connectionParametersWindow;
            connectionParametersWindow.SetDevice(device);
            tabItemMeasure.Visibility = Visibility.Visible;
            tabItemDeviceSetup.Visibility = Visibility.Visible;
            // The new Measure selects its first page when it loads and so starts the polling.
            tabItemMeasure.IsSelected = true;
            ApplyLanguage();
        }
        #endregion

        #region EventHandlers

        private void treeView1_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeViewItem item = treeView1.SelectedItem as TreeViewItem;
            if ((item != null) && (item.Tag is Device))
                ShowDevice((Device)item.Tag);
            else
                ShowSetup();
        }

        /// <summary>
        /// Polling stays stopped while Device Setup is shown, so its writes and the firmware upgrade
        /// have the port. The selection changes of every TabControl and ComboBox below bubble here
        /// too.
        /// </summary>
        private void tabControlMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((e.Source != tabControlMain) || (SelectedDevice == null))
            {
                return;
            }
            if (tabItemDeviceSetup.IsSelected)
            {
                deviceSetup.QueryRegisterSet();
            }
            else if (tabItemMeasure.IsSelected)
            {
                RestartPolling();
            }
        }

        private void buttonConnect_Click(object sender, RoutedEventArgs e)
        {
            if (_COMPort.IsOpen)
            {
                StopPolling();
                try
                {
                    _COMPort.Close();
                }
                catch
                {
                }
            }
            else if (_AppSetupParameters.COMPortName == null)
            {
                MessageBox.Show(LanguageClass.RetrieveString("NoComPortSelected"));
            }
            else
            {
                try
                {
                    _COMPort.Open();
                }
                catch
                {
                    MessageBox.Show(LanguageClass.RetrieveString("ComPortOpenError") + " " + _COMPort.PortName);
                }
                if (_COMPort.IsOpen)
                {
                    dw.EraseLog();
                    RestartPolling();
                }
            }
            UpdateConnectButton();
        }

        /// <summary>
        /// The new device gets the first free name "Device N".
        /// </summary>
        private void buttonAddDevice_Click(object sender, RoutedEventArgs e)
        {
            Device device = new Device();
            int number = 1;
            while (DeviceList.Exists(stored => stored.Name == "Device " + number))
            {
                number++;
            }
            device.Name = "Device " + number;
            DeviceList.Add(device);
            AddDeviceNode(device);
            ConfigFile(null, device, false, null);
        }

        private void buttonRemoveDevice_Click(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = treeView1.SelectedItem as TreeViewItem;
            if ((item != null) && (item.Tag is Device))
            {
                RemoveDevice(item);
            }
        }

        private void buttonInfo_Click(object sender, RoutedEventArgs e)
        {
            dw.Show();
            dw.Activate();
        }

        private void buttonExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Marks the chosen language YES and the others NO in Languages.xml, for the next start too.
        /// </summary>
        private void cbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_ApplyingLanguage || (cbLanguage.SelectedItem == null))
            {
                return;
            }
            LanguageClass.Language = cbLanguage.SelectedItem.ToString().ToUpper();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            using (FileStream fs = new FileStream(LanguageFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                xmlDoc.Load(fs);
            }
            foreach (XmlNode language in xmlDoc.GetElementsByTagName("LANGUAGES")[0].ChildNodes)
            {
                language.InnerText = (language.Name == LanguageClass.Language) ? "YES" : "NO";
            }
            using (FileStream fs = new FileStream(LanguageFilePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
            {
                xmlDoc.Save(fs);
            }
            ApplyLanguage();
            UpdateConnectButton();
        }

        /// <summary>
        /// Closing the debug window only hides it.
        /// </summary>
        private void DebugWindow_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            dw.Hide();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            StopPolling();
            try
            {
                _COMPort.Close();
            }
            catch
            {
            }
            Application.Current.Shutdown();
        }
        #endregion
    }
}
