/******************************************
 * Fw Releases
 * 1.1    -> fw_ver = 1
 * 2.0    -> fw_ver = 2
 * 3.0    -> fw_ver = 3
 * 4.0    -> fw_ver = 4

 * EC fw Releases
 * EC 1Ph 80A 1.00
 * EC 1Ph 80A 2.00     -> ec_fw_ver = 200
 * EC 1Ph 40A 1.00

 * Changes in 1.0
 * Due to UInt16 limitation, all registers over 32767 ( 0x7FFF ) was representated in twos complement

 * Changes in 2.0
 * Register Updates
 *      Client Side
            1298        enable/disable tariffs
            1300        modbus mode
            1301        updated
            1302        renamed PRI/SEC VALUE to Reserved
            1303        renamed PARTIAL EC to Reserved
            1304-1309   serial number + 1 reserved
        Server Side
            1302        renamed Reserved to PRI/SEC VALUE
            1303        renamed Reserved to PARTIAL EC
            1304-1309   serial number + 1 reserved

            1536 Read   5536 10-99 modbus address + 1536B8h magic number 
 */

using System;
using System.Net;

namespace ModbusMaster
{
    /// <summary>
    /// Holds one meter's connection settings (address, mode, TCP endpoint) and identification state
    /// (processor, instrument, firmware numbers), together with static Modbus register tables for
    /// several instrument layouts and group tables that slice those register tables by position. An
    /// instance only points at one shared static table through MBRegisters and one group table
    /// through ModbusRegisterGroups. It never copies a table, so element edits made through either
    /// reference reach every Device that points at the same array.
    /// </summary>
    public class Device
    {
        /// <summary>
        /// The values 0, 1 and 2 are explicit, so a mode can be stored or compared as a number
        /// without depending on declaration order. RTU is 0, the default value of the enum, and it
        /// is also the initial value of _ModbusMode.
        /// </summary>
        public enum ModbusModes { RTU    = 0,
                                  ASCII  = 1,
                                  MODBUSTCP = 2};
        /// <summary>
        /// Unkwown is spelled as it stands and is referenced by that exact name in the constructor.
        /// As the first member it has the value 0, so default(ProcessorType) is already Unkwown
        /// even without the constructor's assignment.
        /// </summary>
        public enum ProcessorType { Unkwown, J11, J13};
        /// <summary>
        /// Unlike the other enums, Unknown is not first here: RS485 is 0 and Unknown is 1. A field
        /// of this type therefore defaults to RS485, not Unknown. That is why the constructor
        /// assigns COMModuleType.Unknown explicitly; without that line a new Device would report an
        /// RS485 module.
        /// </summary>
        public enum COMModuleType { RS485, Unknown };
        /// <summary>
        /// The explicit values 0 to 5 let a type be stored or compared as a number; Unknown is 0,
        /// the enum's default value.
        /// </summary>
        public enum InstrumentType { Unknown = 0, EC = 1, COM_Module = 2, EC_1Ph_40A = 3, EC_1Ph_80A = 4, IEM3100Series = 5};

        /// <summary>
        /// Public field with no validation. The constructor sets it to Unkwown, and nothing else in
        /// this class changes it.
        /// </summary>
        public ProcessorType ProcType;
        /// <summary>
        /// Selects the group table, but only when UpdateModbusRegisterGroups is called. Assigning
        /// this field alone leaves ModbusRegisterGroups pointing at whatever array it held before.
        /// Callers must set InstrType first and then call UpdateModbusRegisterGroups, in that
        /// order.
        /// </summary>
        public InstrumentType InstrType;
        /// <summary>
        /// Starts as Unknown only because the constructor assigns it. The enum's 0 value is RS485,
        /// so the field's bare default would be RS485.
        /// </summary>
        public COMModuleType COMType;
        /// <summary>
        /// Set to 0 both by this initializer and again in the constructor body. A Device therefore
        /// holds 0 until some caller stores a firmware number.
        /// </summary>
        public int fw_ver = 0;     // Integer representation of firmware version
        /// <summary>
        /// Kept separate from fw_ver. The EC register table reports its firmware in two registers,
        /// FW REL 1 at 1287 and FW REL 2 at 1288, rather than the single FW REL entry of the other
        /// tables. Like fw_ver, it is 0 after construction.
        /// </summary>
        public int ec_fw_ver = 0;  // Integer representation of EC firmware version
        /// <summary>
        /// False from both the initializer and the constructor. No member of this class ever sets
        /// it to true, so it only changes through direct assignment from outside the class.
        /// </summary>
        public bool communication_active = false;
        /// <summary>
        /// The FW REL.2 entry at address 1536 exists in MBRegistersOld, MBRegistersOld_1ph_80A,
        /// MBRegistersNew and MBRegistersNew_1ph_80A. It does not exist in either 1ph_40A table or
        /// in MBRegistersEC_40A; the EC table names a different register FW REL 2, at 1288. Starts
        /// false.
        /// </summary>
        public bool has_fw_rel2 = false;    // true if FW REL.2 register is present
        /// <summary>
        /// Defaults to true. Neither this class nor UpdateModbusRegisterGroups reads it. The tariff
        /// groups (Tariff1 at indexes 70..109 and Tariff2 at 110..149 in ModbusRegisterGroupsV1)
        /// stay in the group table whatever this flag holds.
        /// </summary>
        public bool tariffs_enabled = true;
        /// <summary>
        /// SignBit is 0 and TwosComplement is 1, by declaration order.
        /// </summary>
        public enum SignMode { SignBit, TwosComplement };
        /// <summary>
        /// No initializer, and the constructor does not assign it either. A new Device therefore
        /// starts at SignBit, the enum's 0 value, until some caller sets it.
        /// </summary>
        public SignMode signMode;

        /// <summary>
        /// Static, so there is a single value shared by every Device instance rather than one per
        /// meter. It starts at 0, and no member of this class reads or writes it.
        /// </summary>
        public static int CurrentRegister;

        /// <summary>
        /// Starts as an empty string rather than null, so reading Name on a fresh Device never
        /// returns null unless null is assigned through the setter.
        /// </summary>
        private string _Name = "";
        /// <summary>
        /// Backing store for the COMSerialNumber property. It starts empty, not null.
        /// </summary>
        private string _SerialNumber = "";
        /// <summary>
        /// Typed as byte, so any address lies in 0..255; a value outside that range cannot be
        /// stored here without an explicit cast. The default slave address is 1.
        /// </summary>
        private byte _ModbusAddress = 1;
        /// <summary>
        /// Defaults to RTU, the ModbusModes value 0.
        /// </summary>
        private ModbusModes _ModbusMode = ModbusModes.RTU;
        /// <summary>
        /// 502 is the port registered for Modbus TCP. Only this default is set; the TCPPort setter
        /// accepts any int without a range check.
        /// </summary>
        private int _TCPPort = 502;
        /// <summary>
        /// The initializer runs once per Device, so each instance gets its own IPAddress object.
        /// IPAddress.Parse throws FormatException on a malformed string. This literal is a
        /// well-formed dotted IPv4 address, so construction does not fail here.
        /// </summary>
        private IPAddress _IPAddress = IPAddress.Parse("192.168.1.253");

        /// <summary>
        /// Every new Device starts with a reference to the shared MBRegistersNew array, not a copy.
        /// Because the static table is initialized before any instance exists, it does not matter
        /// that it is declared further down. Writing through MBRegisters[i].Field edits the shared
        /// static table for all devices, since readonly only protects the array reference and not
        /// its elements. Pointing MBRegisters at another table, such as MBRegistersOld, changes
        /// which layout the group indexes in ModbusRegisterGroups refer to.
        /// </summary>
        public ModbusRegister[] MBRegisters = MBRegistersNew;

        /// <summary>
        /// Value type describing one table row. Copying an element into a local gives an
        /// independent copy, so edits to the local do not reach the table. Assigning to a field
        /// through the array element itself (table[i].Address = ...) edits the shared static array
        /// in place.
        /// </summary>
        public struct ModbusRegister
        {
            /// <summary>
            /// A display label, not a unique key. Reserved appears many times, and in
            /// MBRegistersOld +kWh1 appears three times, at addresses 256, 512 and 768. Rows are
            /// therefore identified by their position in the table, which is also how
            /// ModbusRegisterGroup slices them.
            /// </summary>
            public string Parameter;
            /// <summary>
            /// True on the current, power-factor, power (P, S, Q) and -BIL rows, false on voltages,
            /// frequency, serial and version rows and on the +/- energy counters. A true value
            /// marks a quantity that can be negative.
            /// </summary>
            public bool Sign;
            /// <summary>
            /// Number of 16-bit words the value spans; a byte, so 0..255. The old tables use 1 word
            /// for power factor and 3 for power and energy, while the new tables use 2 and 4. On
            /// the OUT OF RANGE row, read with ReadCoil, the value 40 matches the 40 names in
            /// CoilBits rather than a count of registers.
            /// </summary>
            public byte SizeInWords;
            /// <summary>
            /// First address of the value. Within a block each row starts where the previous one
            /// ends. For example, in MBRegistersNew P1 is at 32 with 4 words, so it covers 32..35,
            /// and P2 starts at 36. The OUT OF RANGE row uses address 0 with ReadCoil, because
            /// Modbus coils are addressed separately from input registers, so this 0 does not
            /// collide with V1N at register 0.
            /// </summary>
            public int Address;
            /// <summary>
            /// The tables use only four values: ReadInputRegister, ReadHoldingRegister,
            /// PresetMultipleRegisters and ReadCoil.
            /// </summary>
            public Message.FunctionCode functionCode;
            /// <summary>
            /// Access text taken from the tables: "R", "W", "R/W", and "R/w" on the PARTIAL EC
            /// rows. An exact, case-sensitive string comparison treats "R/w" and "R/W" as different
            /// values.
            /// </summary>
            public string QueryType;
            /// <summary>
            /// Unit label for display: V, A, W, VA, var, Hz, Wh, VAh or varh, or an empty string
            /// for unitless rows such as power factor, serial number or error code.
            /// </summary>
            public string MeasureUnit;

            /// <summary>
            /// Arguments are positional and must follow the column order of every table row: name,
            /// sign, size, address, function code, access, unit. Size and address are both numeric,
            /// and a small constant converts implicitly to byte. Swapped values such as (…, 0, 2,
            /// …) would therefore still compile, while an address like 256 passed as the size does
            /// not.
            /// </summary>
            public ModbusRegister(string _Parameter, bool _Sign, byte _SizeInWords, int _Address, Message.FunctionCode _functionCode, string _QueryType, string _MeasureUnit)
            {
                // A struct constructor must assign every field before it returns (required before
                // C# 11), which is why all seven are set even when a caller passes an empty
                // string.
                Parameter = _Parameter;
                Sign = _Sign;
                SizeInWords = _SizeInWords;
                Address = _Address;
                functionCode = _functionCode;
                QueryType = _QueryType;
                MeasureUnit = _MeasureUnit;
            }
        }

        /// <summary>
        /// Names a contiguous slice of a register table by position. Start and End are inclusive
        /// indexes into the array's elements, not Modbus addresses.
        /// </summary>
        public struct ModbusRegisterGroup
        {
            /// <summary>
            /// Label of the slice, such as RealTime or Tariff1. The same set of names appears in
            /// both group tables in the same order.
            /// </summary>
            public string Name;
            /// <summary>
            /// Index of the first table row in the slice. The value -1, used together with End =
            /// -1, marks a group the layout does not have.
            /// </summary>
            public int Start;
            /// <summary>
            /// Inclusive index of the last row, so a slice holds End - Start + 1 rows. For example,
            /// Balance 160..164 holds 5 rows and Others(coils) 190..190 holds 1.
            /// </summary>
            public int End;

            /// <summary>
            /// Fills all three fields from the arguments in order, so for example new
            /// ModbusRegisterGroup("Partial", 150, 159) gives Name Partial, Start 150, End 159. No
            /// check ensures Start &lt;= End or that the indexes fit any table.
            /// </summary>
            public ModbusRegisterGroup(string _Name, int _Start, int _End)
            {
                Name = _Name;
                Start = _Start;
                End = _End;
            }
        }

        /// <summary>
        /// Positions match the 192-row order of MBRegistersOld, MBRegistersNew and both 1ph_80A
        /// tables. Worked example: RealTime 0..29 is the 30 rows V1N through PHASESEQ;
        /// TotalCounters 30..69 is the 40 rows at 256 and up; the two tariff blocks start at 512
        /// and 768; Partial 150..159 is the ten -PAR rows. Balance holds the five -BIL rows, Others
        /// runs from SERIAL NUMBER through PARTIAL EC, Only COM Module runs from SN(COM) through
        /// the Reserved row at 1313, and 190 is OUT OF RANGE. Row 191, REGISTER SET, falls in no
        /// group.
        /// </summary>
        public static readonly ModbusRegisterGroup[] ModbusRegisterGroupsV1 = {
                    new ModbusRegisterGroup("RealTime", 0, 29),
                    new ModbusRegisterGroup("TotalCounters", 30, 69),
                    new ModbusRegisterGroup("Tariff1", 70, 109),
                    new ModbusRegisterGroup("Tariff2", 110, 149),
                    new ModbusRegisterGroup("Partial", 150, 159),
                    new ModbusRegisterGroup("Balance", 160, 164),
                    new ModbusRegisterGroup("Others", 165, 183),
                    new ModbusRegisterGroup("Only COM Module", 184, 189),
                    new ModbusRegisterGroup("Others(coils)", 190, 190)
        };
        /// <summary>
        /// Indexes fit the 101-row layout of MBRegistersOld_1ph_40A and MBRegistersNew_1ph_40A,
        /// which have no tariff, balance or COM rows, hence -1 for those groups. Traced through
        /// those tables: 0..29 holds 30 real-time rows and 30..69 holds 40 total counters. Partial
        /// 70..79 then holds the ten -PAR rows, and Others 80..97 runs from SERIAL NUMBER through
        /// PARTIAL EC, which is 12 information rows, 4 holding rows, one Reserved row and PARTIAL
        /// EC. Row 98 is OUT OF RANGE, which this table does not name because its coil group is
        /// also -1.
        /// </summary>
        public static readonly ModbusRegisterGroup[] ModbusRegisterGroupsEC_40A = {
                    new ModbusRegisterGroup("RealTime", 0, 29),
                    new ModbusRegisterGroup("TotalCounters", 30, 69),
                    new ModbusRegisterGroup("Tariff1", -1, -1),
                    new ModbusRegisterGroup("Tariff2", -1, -1),
                    new ModbusRegisterGroup("Partial", 70, 79),
                    new ModbusRegisterGroup("Balance", -1, -1),
                    new ModbusRegisterGroup("Others", 80, 97),
                    new ModbusRegisterGroup("Only COM Module", -1, -1),
                    new ModbusRegisterGroup("Others(coils)", -1, -1)
        };
        /// <summary>
        /// Picks the group table from the current InstrType and stores a reference to one of the
        /// two static arrays. It reads nothing else, so it must run after InstrType is set. Calling
        /// it again after a type change is the only way ModbusRegisterGroups follows that change.
        /// The method leaves MBRegisters alone, so the caller has to point MBRegisters at a table
        /// whose row order matches the groups chosen here.
        /// </summary>
        public void UpdateModbusRegisterGroups()
        {
            // Switches on InstrType alone. fw_ver, ec_fw_ver, COMType and ProcType play no part in
            // the choice.
            switch (this.InstrType)
            {
                // EC_1Ph_40A is the only instrument type that gets the EC_40A group layout.
                case InstrumentType.EC_1Ph_40A:
                    // Stores a reference to the shared static array. Readonly protects only the
                    // reference held in ModbusRegisterGroupsEC_40A; writing Start or End through
                    // ModbusRegisterGroups[i] would edit that shared array for every Device.
                    ModbusRegisterGroups = ModbusRegisterGroupsEC_40A;
                    break;
                // Every other value ends up here: Unknown, EC, COM_Module, EC_1Ph_80A,
                // IEM3100Series, and any integer cast to InstrumentType that is not a declared
                // member.
                default:
                    // V1 is also what the constructor assigns, so for a Device still at
                    // InstrumentType.Unknown calling this method changes nothing.
                    ModbusRegisterGroups = ModbusRegisterGroupsV1;
                    break;
            }
        }

        /// <summary>
        /// Auto-property with a public setter, so any caller can replace the array, including with
        /// null. It is null until the constructor assigns ModbusRegisterGroupsV1. After that, only
        /// this setter and UpdateModbusRegisterGroups change it.
        /// </summary>
        public ModbusRegisterGroup[] ModbusRegisterGroups { get; set; }

        /// <summary>
        /// Uses the narrow layout, with 1-word power factor and 3-word power and energy values.
        /// Rows follow the group order and not address order: FW REL.2 at 1536 sits between BAUD at
        /// 1301 and the Reserved row at 1302. Because groups pick rows by position, inserting or
        /// removing a row here shifts every group boundary after it. For example, dropping FW REL.2
        /// (row 181) would move PARTIAL EC from row 183 to 182. Row 183 would then be SN(COM), the
        /// first row of the COM block, so Others would end on it.
        /// </summary>
        public static readonly ModbusRegister[] MBRegistersOld = {
                    new ModbusRegister("V1N", false, 2,    0         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("V2N", false, 2,    2         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("V3N", false, 2,    4         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("V12", false, 2,    6         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("V23", false, 2,    8         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("V31", false, 2,    10        , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("VSYS", false, 2,   12        , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("A1", true, 2,      14        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("A2", true, 2,      16        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("A3", true, 2,      18        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("AN", true, 2,      20        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("ASYS", true, 2,    22        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("PF1", true, 1,     24        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("PF2", true, 1,     25        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("PF3", true, 1,     26        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("PFSYS", true, 1,   27        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("P1", true, 3,      28        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("P2", true, 3,      31        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("P3", true, 3,      34        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("PSYS", true, 3,    37        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("S1", true, 3,      40        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("S2", true, 3,      43        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("S3", true, 3,      46        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("SSYS", true, 3,    49        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Q1", true, 3,      52        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("Q2", true, 3,      55        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("Q3", true, 3,      58        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("QSYS", true, 3,    61        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("F", false, 1,      64        , Message.FunctionCode.ReadInputRegister   , "R", "Hz"),
                    new ModbusRegister("PHASESEQ", false, 1, 65      , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("+kWh1", false, 3,  256       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWh2", false, 3,  259       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWh3", false, 3,  262       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWhSYS", false, 3,265       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh1", false, 3,  268       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh2", false, 3,  271       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh3", false, 3,  274       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWhSYS", false, 3,277       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kVAh1-L", false, 3, 280     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh2-L", false, 3, 283     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh3-L", false, 3, 286     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-L", false, 3, 289   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh1-L", false, 3, 292     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh2-L", false, 3, 295     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh3-L", false, 3, 298     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-L", false, 3, 301   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh1-C", false, 3, 304     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh2-C", false, 3, 307     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh3-C", false, 3, 310     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-C", false, 3, 313   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh1-C", false, 3, 316     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh2-C", false, 3, 319     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh3-C", false, 3, 322     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-C", false, 3, 325   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kvarh1-L", false, 3, 328    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh2-L", false, 3, 331    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh3-L", false, 3, 334    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-L", false, 3, 337  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh1-L", false, 3, 340    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh2-L", false, 3, 343    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh3-L", false, 3, 346    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-L", false, 3, 349  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh1-C", false, 3, 352    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh2-C", false, 3, 355    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh3-C", false, 3, 358    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-C", false, 3, 361  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh1-C", false, 3, 364    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh2-C", false, 3, 367    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh3-C", false, 3, 370    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-C", false, 3, 373  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kWh1", false, 3,  512       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWh2", false, 3,  515       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWh3", false, 3,  518       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWhSYS", false, 3,521       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh1", false, 3,  524       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh2", false, 3,  527       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh3", false, 3,  530       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWhSYS", false, 3,533       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kVAh1-L", false, 3, 536     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh2-L", false, 3, 539     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh3-L", false, 3, 542     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-L", false, 3, 545   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh1-L", false, 3, 548     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh2-L", false, 3, 551     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh3-L", false, 3, 554     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-L", false, 3, 557   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh1-C", false, 3, 560     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh2-C", false, 3, 563     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh3-C", false, 3, 566     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-C", false, 3, 569   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh1-C", false, 3, 572     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh2-C", false, 3, 575     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh3-C", false, 3, 578     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-C", false, 3, 581   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kvarh1-L", false, 3, 584    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh2-L", false, 3, 587    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh3-L", false, 3, 590    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-L", false, 3, 593  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh1-L", false, 3, 596    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh2-L", false, 3, 599    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh3-L", false, 3, 602    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-L", false, 3, 605  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh1-C", false, 3, 608    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh2-C", false, 3, 611    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh3-C", false, 3, 614    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-C", false, 3, 617  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh1-C", false, 3, 620    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh2-C", false, 3, 623    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh3-C", false, 3, 626    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-C", false, 3, 629  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kWh1", false, 3,  768       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWh2", false, 3,  771       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWh3", false, 3,  774       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWhSYS", false, 3,777       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh1", false, 3,  780       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh2", false, 3,  783       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh3", false, 3,  786       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWhSYS", false, 3,789       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kVAh1-L", false, 3, 792     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh2-L", false, 3, 795     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh3-L", false, 3, 798     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-L", false, 3, 801   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh1-L", false, 3, 804     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh2-L", false, 3, 807     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh3-L", false, 3, 810     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-L", false, 3, 813   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh1-C", false, 3, 816     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh2-C", false, 3, 819     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh3-C", false, 3, 822     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-C", false, 3, 825   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh1-C", false, 3, 828     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh2-C", false, 3, 831     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh3-C", false, 3, 834     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-C", false, 3, 837   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kvarh1-L", false, 3, 840    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh2-L", false, 3, 843    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh3-L", false, 3, 846    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-L", false, 3, 849  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh1-L", false, 3, 852    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh2-L", false, 3, 855    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh3-L", false, 3, 858    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-L", false, 3, 861  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh1-C", false, 3, 864    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh2-C", false, 3, 867    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh3-C", false, 3, 870    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-C", false, 3, 873  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh1-C", false, 3, 876    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh2-C", false, 3, 879    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh3-C", false, 3, 882    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-C", false, 3, 885  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kWhSYS-PAR", false, 3, 1024   , Message.FunctionCode.ReadInputRegister , "R", "Wh" ),
                    new ModbusRegister("-kWhSYS-PAR", false, 3, 1027   , Message.FunctionCode.ReadInputRegister , "R", "Wh" ),
                    new ModbusRegister("+kVAhSYS-L-PAR", false, 3, 1030 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("-kVAhSYS-L-PAR", false, 3, 1033 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("+kVAhSYS-C-PAR", false, 3, 1036 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("-kVAhSYS-C-PAR", false, 3, 1039 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("+kvarhSYS-L-PAR", false, 3, 1042, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("-kvarhSYS-L-PAR", false, 3, 1045, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("+kvarhSYS-C-PAR", false, 3, 1048, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("-kvarhSYS-C-PAR", false, 3, 1051, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("kWhSYS-BIL", true, 3, 1054   , Message.FunctionCode.ReadInputRegister , "R", "Wh"),
                    new ModbusRegister("kVAhSYS-L-BIL", true, 3, 1057, Message.FunctionCode.ReadInputRegister , "R", "VAh"),
                    new ModbusRegister("kVAhSYS-C-BIL", true, 3, 1060, Message.FunctionCode.ReadInputRegister , "R", "VAh"),
                    new ModbusRegister("kvarhSYS-L-BIL", true, 3, 1063, Message.FunctionCode.ReadInputRegister , "R", "varh"),
                    new ModbusRegister("kvarhSYS-C-BIL", true, 3, 1066, Message.FunctionCode.ReadInputRegister , "R", "varh"),
                    new ModbusRegister("SERIAL NUMBER", false, 5, 1280  , Message.FunctionCode.ReadInputRegister, "R", ""),          // Only ASCII characters used 30H-39H
                    new ModbusRegister("Reserved", false, 1, 1285       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1286       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FW REL", false, 1, 1287         , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("HW VER", false, 1, 1288         , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1289       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("ACTUAL TARIFF", false, 1, 1291  , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("PRI/SEC VALUE", false, 1, 1292  , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("ERROR CODE", false, 1, 1293     , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("CT VALUE", false, 1, 1294       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1295       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FSA VALUE", false, 1, 1297      , Message.FunctionCode.ReadInputRegister, "R", ""),

                    new ModbusRegister("Reserved", false, 1, 1298             , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("MODBUS LOGICAL ADDR", false, 1, 1299  , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("MODBUS MODE", false, 1, 1300          , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("BAUD", false, 1, 1301                 , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),

                    new ModbusRegister("FW REL.2", false, 1, 1536             , Message.FunctionCode.ReadInputRegister, "R", ""),

                    new ModbusRegister("Reserved", false, 1, 1302             , Message.FunctionCode.PresetMultipleRegisters, "W", ""),
                    new ModbusRegister("PARTIAL EC", false, 1, 1303           , Message.FunctionCode.ReadHoldingRegister, "R/w", ""),
                    new ModbusRegister("SN(COM)", false, 5, 1304              , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1309             , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1310             , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FW REL(COM)", false, 1, 1311          , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("HW VER(COM)", false, 1, 1312          , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1313             , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("OUT OF RANGE", false, 40, 0           , Message.FunctionCode.ReadCoil,   "R", ""),
                    new ModbusRegister("REGISTER SET", false, 1, 1315         , Message.FunctionCode.ReadInputRegister,   "R", "")
                };

        // Modbus Registers for old models with 1 phase sensor rated at 80A
        public static readonly ModbusRegister[] MBRegistersOld_1ph_80A = {
                    new ModbusRegister("Reserved", false, 2,    0         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    2         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    4         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    6         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    8         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    10        , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("VSYS", false, 2,   12            , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", true, 2,      14      , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 2,      16      , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 2,      18      , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 2,      20      , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("ASYS", true, 2,    22            , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 1,     24       , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", true, 1,     25       , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", true, 1,     26       , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("PFSYS", true, 1,   27            , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", true, 3,      28      , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("Reserved", true, 3,    31        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("Reserved", true, 3,      34      , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("PSYS", true, 3,    37            , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("Reserved", true, 3,      40      , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Reserved", true, 3,      43      , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Reserved", true, 3,      46      , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("SSYS", true, 3,    49            , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Reserved", true, 3,      52      , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("Reserved", true, 3,      55      , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("Reserved", true, 3,      58      , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("QSYS", true, 3,    61            , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("F", false, 1,      64            , Message.FunctionCode.ReadInputRegister   , "R", "Hz"),
                    new ModbusRegister("Reserved", false, 1, 65          , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", false, 3,  256        , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  259        , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  262        , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWhSYS", false, 3,265       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  268       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  271       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  274       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWhSYS", false, 3,277       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3, 280     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 283     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 286     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-L", false, 3, 289   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 292     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 295     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 298     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-L", false, 3, 301   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 304     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 307     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 310     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-C", false, 3, 313   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 316     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 319     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 322     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-C", false, 3, 325   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 328    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 331    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 334    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-L", false, 3, 337  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 340    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 343    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 346    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-L", false, 3, 349  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 352    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 355    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 358    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-C", false, 3, 361  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 364    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 367    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 370    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-C", false, 3, 373  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3,  512       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  515       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  518       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWhSYS", false, 3,521       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  524       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  527       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  530       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWhSYS", false, 3,533       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3, 536     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 539     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 542     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-L", false, 3, 545   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 548     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 551     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 554     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-L", false, 3, 557   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 560     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 563     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 566     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-C", false, 3, 569   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 572     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 575     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 578     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-C", false, 3, 581   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 584    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 587    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 590    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-L", false, 3, 593  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 596    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 599    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 602    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-L", false, 3, 605  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 608    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 611    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 614    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-C", false, 3, 617  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 620    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 623    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 626    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-C", false, 3, 629  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3,  768       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  771       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  774       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWhSYS", false, 3,777       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  780       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  783       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  786       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWhSYS", false, 3,789       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3, 792     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 795     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 798     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-L", false, 3, 801   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 804     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 807     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 810     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-L", false, 3, 813   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 816     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 819     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 822     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-C", false, 3, 825   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 828     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 831     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 834     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-C", false, 3, 837   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 840    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 843    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 846    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-L", false, 3, 849  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 852    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 855    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 858    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-L", false, 3, 861  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 864    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 867    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 870    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-C", false, 3, 873  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 876    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 879    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 882    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-C", false, 3, 885  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kWhSYS-PAR", false, 3, 1024   , Message.FunctionCode.ReadInputRegister , "R", "Wh" ),
                    new ModbusRegister("-kWhSYS-PAR", false, 3, 1027   , Message.FunctionCode.ReadInputRegister , "R", "Wh" ),
                    new ModbusRegister("+kVAhSYS-L-PAR", false, 3, 1030 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("-kVAhSYS-L-PAR", false, 3, 1033 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("+kVAhSYS-C-PAR", false, 3, 1036 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("-kVAhSYS-C-PAR", false, 3, 1039 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("+kvarhSYS-L-PAR", false, 3, 1042, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("-kvarhSYS-L-PAR", false, 3, 1045, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("+kvarhSYS-C-PAR", false, 3, 1048, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("-kvarhSYS-C-PAR", false, 3, 1051, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("kWhSYS-BIL", true, 3, 1054   , Message.FunctionCode.ReadInputRegister , "R", "Wh"),
                    new ModbusRegister("kVAhSYS-L-BIL", true, 3, 1057, Message.FunctionCode.ReadInputRegister , "R", "VAh"),
                    new ModbusRegister("kVAhSYS-C-BIL", true, 3, 1060, Message.FunctionCode.ReadInputRegister , "R", "VAh"),
                    new ModbusRegister("kvarhSYS-L-BIL", true, 3, 1063, Message.FunctionCode.ReadInputRegister , "R", "varh"),
                    new ModbusRegister("kvarhSYS-C-BIL", true, 3, 1066, Message.FunctionCode.ReadInputRegister , "R", "varh"),
                    new ModbusRegister("SERIAL NUMBER", false, 5, 1280  , Message.FunctionCode.ReadInputRegister, "R", ""),          // Only ASCII characters used 30H-39H
                    new ModbusRegister("Reserved", false, 1, 1285       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1286       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FW REL", false, 1, 1287         , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("HW VER", false, 1, 1288         , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1289       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("ACTUAL TARIFF", false, 1, 1291  , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1292       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("ERROR CODE", false, 1, 1293     , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1294       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1295       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1297       , Message.FunctionCode.ReadInputRegister, "R", ""),

                    new ModbusRegister("Reserved", false, 1, 1298             , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("MODBUS LOGICAL ADDR", false, 1, 1299  , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("MODBUS MODE", false, 1, 1300          , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("BAUD", false, 1, 1301                 , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),

                    new ModbusRegister("FW REL.2", false, 1, 1536             , Message.FunctionCode.ReadInputRegister, "R", ""),

                    new ModbusRegister("Reserved", false, 1, 1302             , Message.FunctionCode.PresetMultipleRegisters, "W", ""),
                    new ModbusRegister("PARTIAL EC", false, 1, 1303           , Message.FunctionCode.ReadHoldingRegister, "R/w", ""),
                    new ModbusRegister("SN(COM)", false, 5, 1304              , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1309             , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1310             , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FW REL(COM)", false, 1, 1311          , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("HW VER(COM)", false, 1, 1312          , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1313             , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("OUT OF RANGE", false, 40, 0           , Message.FunctionCode.ReadCoil,   "R", ""),
                    new ModbusRegister("REGISTER SET", false, 1, 1315         , Message.FunctionCode.ReadInputRegister,   "R", "")
                };

        // Modbus Registers for old models with 1 phase sensor rated at 40A
        public static readonly ModbusRegister[] MBRegistersOld_1ph_40A = {
                    new ModbusRegister("Reserved", false, 2,    0         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    2         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    4         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    6         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    8         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    10        , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("VSYS", false, 2,   12            , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", true, 2,      14      , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 2,      16      , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 2,      18      , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 2,      20      , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("ASYS", true, 2,    22            , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 1,     24       , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", true, 1,     25       , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", true, 1,     26       , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("PFSYS", true, 1,   27            , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", true, 3,      28      , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("Reserved", true, 3,    31        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("Reserved", true, 3,      34      , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("PSYS", true, 3,    37            , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("Reserved", true, 3,      40      , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Reserved", true, 3,      43      , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Reserved", true, 3,      46      , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("SSYS", true, 3,    49            , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Reserved", true, 3,      52      , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("Reserved", true, 3,      55      , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("Reserved", true, 3,      58      , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("QSYS", true, 3,    61            , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("F", false, 1,      64            , Message.FunctionCode.ReadInputRegister   , "R", "Hz"),
                    new ModbusRegister("Reserved", false, 1, 65          , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", false, 3,  256        , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  259        , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  262        , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWhSYS", false, 3,265       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  268       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  271       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3,  274       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWhSYS", false, 3,277       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 3, 280     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 283     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 286     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-L", false, 3, 289   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 292     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 295     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 298     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-L", false, 3, 301   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 304     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 307     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 310     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-C", false, 3, 313   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 316     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 319     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 322     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-C", false, 3, 325   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 3, 328    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 331    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 334    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-L", false, 3, 337  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 340    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 343    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 346    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-L", false, 3, 349  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 352    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 355    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 358    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-C", false, 3, 361  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 364    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 367    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 3, 370    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-C", false, 3, 373  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kWhSYS-PAR", false, 3, 1024   , Message.FunctionCode.ReadInputRegister , "R", "Wh" ),
                    new ModbusRegister("-kWhSYS-PAR", false, 3, 1027   , Message.FunctionCode.ReadInputRegister , "R", "Wh" ),
                    new ModbusRegister("+kVAhSYS-L-PAR", false, 3, 1030 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("-kVAhSYS-L-PAR", false, 3, 1033 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("+kVAhSYS-C-PAR", false, 3, 1036 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("-kVAhSYS-C-PAR", false, 3, 1039 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("+kvarhSYS-L-PAR", false, 3, 1042, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("-kvarhSYS-L-PAR", false, 3, 1045, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("+kvarhSYS-C-PAR", false, 3, 1048, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("-kvarhSYS-C-PAR", false, 3, 1051, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("SERIAL NUMBER", false, 5, 1280  , Message.FunctionCode.ReadInputRegister, "R", ""),          // Only ASCII characters used 30H-39H
                    new ModbusRegister("Reserved", false, 1, 1285       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1286       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FW REL", false, 1, 1287         , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("HW VER", false, 1, 1288         , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1289       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1291       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1292       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("ERROR CODE", false, 1, 1293     , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1294       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1295       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FSA VALUE", false, 1, 1297      , Message.FunctionCode.ReadInputRegister, "R", ""),

                    new ModbusRegister("Reserved", false, 1, 1298             , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("MODBUS LOGICAL ADDR", false, 1, 1299  , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("MODBUS MODE", false, 1, 1300          , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("BAUD", false, 1, 1301                 , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),

                    new ModbusRegister("Reserved", false, 1, 1302             , Message.FunctionCode.PresetMultipleRegisters, "W", ""),
                    new ModbusRegister("PARTIAL EC", false, 1, 1303           , Message.FunctionCode.ReadHoldingRegister, "R/w", ""),
                    new ModbusRegister("OUT OF RANGE", false, 40, 0           , Message.FunctionCode.ReadCoil,  "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1309             , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("REGISTER SET", false, 1, 1315         , Message.FunctionCode.ReadInputRegister,   "R", "")
                };

        // Modbus Registers for new models with 3 phase sensor rated at 40A
        public static readonly ModbusRegister[] MBRegistersNew = {
                    new ModbusRegister("V1N", false, 2,    0         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("V2N", false, 2,    2         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("V3N", false, 2,    4         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("V12", false, 2,    6         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("V23", false, 2,    8         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("V31", false, 2,    10        , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("VSYS", false, 2,   12        , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("A1", true, 2,      14        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("A2", true, 2,      16        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("A3", true, 2,      18        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("AN", true, 2,      20        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("ASYS", true, 2,    22        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("PF1", true, 2,     24        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("PF2", true, 2,     26        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("PF3", true, 2,     28        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("PFSYS", true, 2,   30        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("P1", true, 4,      32        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("P2", true, 4,      36        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("P3", true, 4,      40        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("PSYS", true, 4,    44        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("S1", true, 4,      48        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("S2", true, 4,      52        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("S3", true, 4,      56        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("SSYS", true, 4,    60        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Q1", true, 4,      64        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("Q2", true, 4,      68        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("Q3", true, 4,      72        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("QSYS", true, 4,    76        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("F", false, 2,      80        , Message.FunctionCode.ReadInputRegister   , "R", "Hz"),
                    new ModbusRegister("PHASESEQ", false, 2, 82      , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("+kWh1", false, 4,  256       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWh2", false, 4,  260       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWh3", false, 4,  264       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWhSYS", false, 4,268       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh1", false, 4,  272       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh2", false, 4,  276       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh3", false, 4,  280       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWhSYS", false, 4,284       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kVAh1-L", false, 4, 288     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh2-L", false, 4, 292     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh3-L", false, 4, 296     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-L", false, 4, 300   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh1-L", false, 4, 304     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh2-L", false, 4, 308     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh3-L", false, 4, 312     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-L", false, 4, 316   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh1-C", false, 4, 320     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh2-C", false, 4, 324     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh3-C", false, 4, 328     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-C", false, 4, 332   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh1-C", false, 4, 336     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh2-C", false, 4, 340     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh3-C", false, 4, 344     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-C", false, 4, 348   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kvarh1-L", false, 4, 352    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh2-L", false, 4, 356    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh3-L", false, 4, 360    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-L", false, 4, 364  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh1-L", false, 4, 368    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh2-L", false, 4, 372    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh3-L", false, 4, 376    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-L", false, 4, 380  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh1-C", false, 4, 384    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh2-C", false, 4, 388    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh3-C", false, 4, 392    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-C", false, 4, 396  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh1-C", false, 4, 400    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh2-C", false, 4, 404    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh3-C", false, 4, 408    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-C", false, 4, 412  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kWh1", false, 4,  512       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWh2", false, 4,  516       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWh3", false, 4,  520       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWhSYS", false, 4,524       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh1", false, 4,  528       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh2", false, 4,  532       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh3", false, 4,  536       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWhSYS", false, 4,540       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kVAh1-L", false, 4, 544     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh2-L", false, 4, 548     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh3-L", false, 4, 552     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-L", false, 4, 556   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh1-L", false, 4, 560     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh2-L", false, 4, 564     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh3-L", false, 4, 568     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-L", false, 4, 572   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh1-C", false, 4, 576     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh2-C", false, 4, 580     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh3-C", false, 4, 584     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-C", false, 4, 588   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh1-C", false, 4, 592     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh2-C", false, 4, 596     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh3-C", false, 4, 600     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-C", false, 4, 604   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kvarh1-L", false, 4, 608    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh2-L", false, 4, 612    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh3-L", false, 4, 616    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-L", false, 4, 620  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh1-L", false, 4, 624    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh2-L", false, 4, 628    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh3-L", false, 4, 632    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-L", false, 4, 636  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh1-C", false, 4, 640    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh2-C", false, 4, 644    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh3-C", false, 4, 648    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-C", false, 4, 652  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh1-C", false, 4, 656    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh2-C", false, 4, 660    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh3-C", false, 4, 664    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-C", false, 4, 668  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kWh1", false, 4,  768       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWh2", false, 4,  772       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWh3", false, 4,  776       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWhSYS", false, 4,780       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh1", false, 4,  784       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh2", false, 4,  788       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh3", false, 4,  792       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWhSYS", false, 4,796       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kVAh1-L", false, 4, 800     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh2-L", false, 4, 804     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh3-L", false, 4, 808     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-L", false, 4, 812   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh1-L", false, 4, 816     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh2-L", false, 4, 820     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh3-L", false, 4, 824     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-L", false, 4, 828   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh1-C", false, 4, 832     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh2-C", false, 4, 836     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh3-C", false, 4, 840     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-C", false, 4, 844   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh1-C", false, 4, 848     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh2-C", false, 4, 852     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh3-C", false, 4, 856     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-C", false, 4, 860   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kvarh1-L", false, 4, 864    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh2-L", false, 4, 868    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh3-L", false, 4, 872    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-L", false, 4, 876  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh1-L", false, 4, 880    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh2-L", false, 4, 884    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh3-L", false, 4, 888    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-L", false, 4, 892  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh1-C", false, 4, 896    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh2-C", false, 4, 900    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh3-C", false, 4, 904    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-C", false, 4, 908  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh1-C", false, 4, 912    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh2-C", false, 4, 916    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh3-C", false, 4, 920    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-C", false, 4, 924  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kWhSYS-PAR", false, 4, 1024   , Message.FunctionCode.ReadInputRegister , "R", "Wh" ),
                    new ModbusRegister("-kWhSYS-PAR", false, 4, 1028   , Message.FunctionCode.ReadInputRegister , "R", "Wh" ),
                    new ModbusRegister("+kVAhSYS-L-PAR", false, 4, 1032 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("-kVAhSYS-L-PAR", false, 4, 1036 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("+kVAhSYS-C-PAR", false, 4, 1040 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("-kVAhSYS-C-PAR", false, 4, 1044 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("+kvarhSYS-L-PAR", false, 4, 1048, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("-kvarhSYS-L-PAR", false, 4, 1052, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("+kvarhSYS-C-PAR", false, 4, 1056, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("-kvarhSYS-C-PAR", false, 4, 1060, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("kWhSYS-BIL", true, 4, 1064   , Message.FunctionCode.ReadInputRegister , "R", "Wh"),
                    new ModbusRegister("kVAhSYS-L-BIL", true, 4, 1068, Message.FunctionCode.ReadInputRegister , "R", "VAh"),
                    new ModbusRegister("kVAhSYS-C-BIL", true, 4, 1072, Message.FunctionCode.ReadInputRegister , "R", "VAh"),
                    new ModbusRegister("kvarhSYS-L-BIL", true, 4, 1076, Message.FunctionCode.ReadInputRegister , "R", "varh"),
                    new ModbusRegister("kvarhSYS-C-BIL", true, 4, 1080, Message.FunctionCode.ReadInputRegister , "R", "varh"),
                    new ModbusRegister("SERIAL NUMBER", false, 6, 1280  , Message.FunctionCode.ReadInputRegister, "R", ""),          // Only ASCII characters used 30H-39H
                    new ModbusRegister("Reserved", false, 2, 1286       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1288       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FW REL", false, 2, 1290         , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("HW VER", false, 2, 1292         , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1294       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("ACTUAL TARIFF", false, 2, 1296  , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("PRI/SEC VALUE", false, 2, 1298  , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("ERROR CODE", false, 2, 1300     , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("CT VALUE", false, 2, 1302       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1304       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FSA VALUE", false, 2, 1306      , Message.FunctionCode.ReadInputRegister, "R", ""),

                    new ModbusRegister("Reserved", false, 2, 1308             , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("MODBUS LOGICAL ADDR", false, 2, 1310  , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("MODBUS MODE", false, 2, 1312          , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("BAUD", false, 2, 1314                 , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),

                    new ModbusRegister("FW REL.2", false, 2, 1536             , Message.FunctionCode.ReadInputRegister, "R", ""),

                    new ModbusRegister("Reserved", false, 2, 1316             , Message.FunctionCode.PresetMultipleRegisters, "W", ""),
                    new ModbusRegister("PARTIAL EC", false, 2, 1318           , Message.FunctionCode.ReadHoldingRegister, "R/w", ""),
                    new ModbusRegister("SN(COM)", false, 6, 1320              , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1326             , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1328             , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FW REL(COM)", false, 2, 1330          , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("HW VER(COM)", false, 2, 1332          , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1334             , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("OUT OF RANGE", false, 40, 0           , Message.FunctionCode.ReadCoil,   "R", ""),
                    new ModbusRegister("REGISTER SET", false, 2, 1336         , Message.FunctionCode.ReadInputRegister,   "R", "")
                };

        // Modbus Registers for new models with 1 phase sensor rated at 80A
        public static readonly ModbusRegister[] MBRegistersNew_1ph_80A = {
                    new ModbusRegister("Reserved", false, 2,    0         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    2         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    4         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    6         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    8         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    10        , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("VSYS", false, 2,   12        , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", true, 2,      14        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 2,      16        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 2,      18        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 2,      20        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("ASYS", true, 2,    22        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 2,     24        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", true, 2,     26        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", true, 2,     28        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("PFSYS", true, 2,   30        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", true, 4,      32        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("Reserved", true, 4,    36        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("Reserved", true, 4,      40        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("PSYS", true, 4,    44        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("Reserved", true, 4,      48        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Reserved", true, 4,      52        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Reserved", true, 4,      56        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("SSYS", true, 4,    60        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Reserved", true, 4,      64        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("Reserved", true, 4,      68        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("Reserved", true, 4,      72        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("QSYS", true, 4,    76        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("F", false, 2,      80        , Message.FunctionCode.ReadInputRegister   , "R", "Hz"),
                    new ModbusRegister("Reserved", false, 2, 82      , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", false, 4,  256       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  260       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  264       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWhSYS", false, 4,268       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  272       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  276       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  280       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWhSYS", false, 4,284       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4, 288     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 292     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 296     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-L", false, 4, 300   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 304     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh2-L", false, 4, 308     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh3-L", false, 4, 312     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-L", false, 4, 316   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 320     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 324     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 328     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-C", false, 4, 332   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 336     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 340     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 344     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-C", false, 4, 348   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 352    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 356    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 360    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-L", false, 4, 364  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 368    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 372    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 376    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-L", false, 4, 380  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 384    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 388    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 392    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-C", false, 4, 396  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 400    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 404    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 408    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-C", false, 4, 412  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4,  512       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  516       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  520       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWhSYS", false, 4,524       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  528       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  532       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  536       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWhSYS", false, 4,540       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4, 544     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 548     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 552     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-L", false, 4, 556   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 560     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 564     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 568     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-L", false, 4, 572   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 576     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 580     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 584     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-C", false, 4, 588   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 592     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 596     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 600     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-C", false, 4, 604   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 608    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 612    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 616    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-L", false, 4, 620  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 624    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 628    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 632    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-L", false, 4, 636  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 640    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 644    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 648    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-C", false, 4, 652  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 656    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 660    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 664    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-C", false, 4, 668  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4,  768       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  772       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  776       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWhSYS", false, 4,780       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  784       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  788       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  792       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWhSYS", false, 4,796       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4, 800     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 804     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 808     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-L", false, 4, 812   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 816     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 820     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 824     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-L", false, 4, 828   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 832     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 836     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 840     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-C", false, 4, 844   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 848     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 852     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 856     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-C", false, 4, 860   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 864    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 868    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 872    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-L", false, 4, 876  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 880    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 884    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 888    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-L", false, 4, 892  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 896    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 900    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 904    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-C", false, 4, 908  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 912    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 916    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 920    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-C", false, 4, 924  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kWhSYS-PAR", false, 4, 1024   , Message.FunctionCode.ReadInputRegister , "R", "Wh" ),
                    new ModbusRegister("-kWhSYS-PAR", false, 4, 1028   , Message.FunctionCode.ReadInputRegister , "R", "Wh" ),
                    new ModbusRegister("+kVAhSYS-L-PAR", false, 4, 1032 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("-kVAhSYS-L-PAR", false, 4, 1036 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("+kVAhSYS-C-PAR", false, 4, 1040 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("-kVAhSYS-C-PAR", false, 4, 1044 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("+kvarhSYS-L-PAR", false, 4, 1048, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("-kvarhSYS-L-PAR", false, 4, 1052, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("+kvarhSYS-C-PAR", false, 4, 1056, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("-kvarhSYS-C-PAR", false, 4, 1060, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("kWhSYS-BIL", true, 4, 1064   , Message.FunctionCode.ReadInputRegister , "R", "Wh"),
                    new ModbusRegister("kVAhSYS-L-BIL", true, 4, 1068, Message.FunctionCode.ReadInputRegister , "R", "VAh"),
                    new ModbusRegister("kVAhSYS-C-BIL", true, 4, 1072, Message.FunctionCode.ReadInputRegister , "R", "VAh"),
                    new ModbusRegister("kvarhSYS-L-BIL", true, 4, 1076, Message.FunctionCode.ReadInputRegister , "R", "varh"),
                    new ModbusRegister("kvarhSYS-C-BIL", true, 4, 1080, Message.FunctionCode.ReadInputRegister , "R", "varh"),
                    new ModbusRegister("SERIAL NUMBER", false, 6, 1280  , Message.FunctionCode.ReadInputRegister, "R", ""),          // Only ASCII characters used 30H-39H
                    new ModbusRegister("Reserved", false, 2, 1286       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1288       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FW REL", false, 2, 1290         , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("HW VER", false, 2, 1292         , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1294       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("ACTUAL TARIFF", false, 2, 1296  , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("PRI/SEC VALUE", false, 2, 1298  , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("ERROR CODE", false, 2, 1300     , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("CT VALUE", false, 2, 1302       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1304       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FSA VALUE", false, 2, 1306      , Message.FunctionCode.ReadInputRegister, "R", ""),

                    new ModbusRegister("Reserved", false, 2, 1308             , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("MODBUS LOGICAL ADDR", false, 2, 1310  , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("MODBUS MODE", false, 2, 1312          , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("BAUD", false, 2, 1314                 , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),

                    new ModbusRegister("FW REL.2", false, 1, 1536             , Message.FunctionCode.ReadInputRegister, "R", ""),

                    new ModbusRegister("Reserved", false, 2, 1316             , Message.FunctionCode.PresetMultipleRegisters, "W", ""),
                    new ModbusRegister("PARTIAL EC", false, 1, 1318           , Message.FunctionCode.ReadHoldingRegister, "R/w", ""),
                    new ModbusRegister("SN(COM)", false, 6, 1320              , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1326             , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1328             , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FW REL(COM)", false, 2, 1330          , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("HW VER(COM)", false, 2, 1332          , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1334             , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("OUT OF RANGE", false, 40, 0           , Message.FunctionCode.ReadCoil,   "R", ""),
                    new ModbusRegister("REGISTER SET", false, 2, 1336         , Message.FunctionCode.ReadInputRegister,   "R", "")
                };

        // Modbus Registers for new models with 1 phase sensor rated at 40A
        public static readonly ModbusRegister[] MBRegistersNew_1ph_40A = {
                    new ModbusRegister("Reserved", false, 2,    0         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    2         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    4         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    6         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    8         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", false, 2,    10        , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("VSYS", false, 2,   12        , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("Reserved", true, 2,      14        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 2,      16        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 2,      18        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 2,      20        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("ASYS", true, 2,    22        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("Reserved", true, 2,     24        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", true, 2,     26        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", true, 2,     28        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("PFSYS", true, 2,   30        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", true, 4,      32        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("Reserved", true, 4,    36        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("Reserved", true, 4,      40        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("PSYS", true, 4,    44        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("Reserved", true, 4,      48        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Reserved", true, 4,      52        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Reserved", true, 4,      56        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("SSYS", true, 4,    60        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Reserved", true, 4,      64        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("Reserved", true, 4,      68        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("Reserved", true, 4,      72        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("QSYS", true, 4,    76        , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("F", false, 2,      80        , Message.FunctionCode.ReadInputRegister   , "R", "Hz"),
                    new ModbusRegister("Reserved", false, 2, 82      , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("Reserved", false, 4,  256       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  260       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  264       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kWhSYS", false, 4,268       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  272       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  276       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4,  280       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWhSYS", false, 4,284       , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("Reserved", false, 4, 288     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 292     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 296     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-L", false, 4, 300   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 304     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 308     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 312     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-L", false, 4, 316   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 320     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 324     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 328     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAhSYS-C", false, 4, 332   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 336     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 340     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 344     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAhSYS-C", false, 4, 348   , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("Reserved", false, 4, 352    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 356    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 360    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-L", false, 4, 364  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 368    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 372    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 376    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-L", false, 4, 380  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 384    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 388    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 392    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarhSYS-C", false, 4, 396  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 400    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 404    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("Reserved", false, 4, 408    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarhSYS-C", false, 4, 412  , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kWhSYS-PAR", false, 4, 1024   , Message.FunctionCode.ReadInputRegister , "R", "Wh" ),
                    new ModbusRegister("-kWhSYS-PAR", false, 4, 1028   , Message.FunctionCode.ReadInputRegister , "R", "Wh" ),
                    new ModbusRegister("+kVAhSYS-L-PAR", false, 4, 1032 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("-kVAhSYS-L-PAR", false, 4, 1036 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("+kVAhSYS-C-PAR", false, 4, 1040 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("-kVAhSYS-C-PAR", false, 4, 1044 , Message.FunctionCode.ReadInputRegister , "R", "VAh" ),
                    new ModbusRegister("+kvarhSYS-L-PAR", false, 4, 1048, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("-kvarhSYS-L-PAR", false, 4, 1052, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("+kvarhSYS-C-PAR", false, 4, 1056, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("-kvarhSYS-C-PAR", false, 4, 1060, Message.FunctionCode.ReadInputRegister , "R", "varh" ),
                    new ModbusRegister("SERIAL NUMBER", false, 6, 1280  , Message.FunctionCode.ReadInputRegister, "R", ""),          // Only ASCII characters used 30H-39H
                    new ModbusRegister("Reserved", false, 2, 1286       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1288       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FW REL", false, 2, 1290         , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("HW VER", false, 2, 1292         , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1294       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1296       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1298       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("ERROR CODE", false, 2, 1300     , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1302       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1304       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("FSA VALUE", false, 2, 1306      , Message.FunctionCode.ReadInputRegister, "R", ""),

                    new ModbusRegister("Reserved", false, 2, 1308             , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("MODBUS LOGICAL ADDR", false, 2, 1310  , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("MODBUS MODE", false, 2, 1312          , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),
                    new ModbusRegister("BAUD", false, 2, 1314                 , Message.FunctionCode.ReadHoldingRegister, "R/W", ""),

                    new ModbusRegister("Reserved", false, 2, 1316             , Message.FunctionCode.PresetMultipleRegisters, "W", ""),
                    new ModbusRegister("PARTIAL EC", false, 2, 1318           , Message.FunctionCode.ReadHoldingRegister, "R/w", ""),
                    new ModbusRegister("OUT OF RANGE", false, 40, 0           , Message.FunctionCode.ReadCoil, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1326             , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("REGISTER SET", false, 2, 1336         , Message.FunctionCode.ReadInputRegister,   "R", "")
                };
        // Modbus Registers for EC with 1 phase sensor rated at 40A
        public static readonly ModbusRegister[] MBRegistersEC_40A = {
                    new ModbusRegister("V", false, 2,    0         , Message.FunctionCode.ReadInputRegister   , "R", "V"),
                    new ModbusRegister("A", true, 2,      2        , Message.FunctionCode.ReadInputRegister   , "R", "A"),
                    new ModbusRegister("PF", true, 2,     4        , Message.FunctionCode.ReadInputRegister   , "R", ""),
                    new ModbusRegister("P", true, 2,      6        , Message.FunctionCode.ReadInputRegister   , "R", "W"),
                    new ModbusRegister("S", true, 2,      8        , Message.FunctionCode.ReadInputRegister   , "R", "VA"),
                    new ModbusRegister("Q", true, 2,      10       , Message.FunctionCode.ReadInputRegister   , "R", "var"),
                    new ModbusRegister("F", false, 2,      12      , Message.FunctionCode.ReadInputRegister   , "R", "Hz"),
                    new ModbusRegister("+kWh", false, 4,  14,       Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh", false, 4,  18,       Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kVAh-L", false, 4, 22     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh-L", false, 4, 26     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh-C", false, 4, 30     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh-C", false, 4, 34     , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kvarh-L", false, 4, 38    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh-L", false, 4, 42    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh-C", false, 4, 46    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh-C", false, 4, 50    , Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kWh-PAR", false, 4, 54    , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("-kWh-PAR", false, 4, 58    , Message.FunctionCode.ReadInputRegister   , "R", "Wh"),
                    new ModbusRegister("+kVAh-L-PAR", false, 4, 62 , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh-L-PAR", false, 4, 66 , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kVAh-C-PAR", false, 4, 70 , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("-kVAh-C-PAR", false, 4, 74 , Message.FunctionCode.ReadInputRegister   , "R", "VAh"),
                    new ModbusRegister("+kvarh-L-PAR", false, 4, 78, Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh-L-PAR", false, 4, 82, Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("+kvarh-C-PAR", false, 4, 86, Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("-kvarh-C-PAR", false, 4, 90, Message.FunctionCode.ReadInputRegister   , "R", "varh"),
                    new ModbusRegister("PARTIAL EC", false, 1, 94, Message.FunctionCode.ReadHoldingRegister     , "R", ""),
                    new ModbusRegister("SERIAL NUMBER", false, 5, 1280  , Message.FunctionCode.ReadInputRegister, "R", ""),      // Only ASCII characters used 30H-39H
                    new ModbusRegister("MODEL CODE", false, 1, 1285     , Message.FunctionCode.ReadInputRegister, "R", ""),      // 0x0601 for 1 COM module
                    new ModbusRegister("TYPE CODE", false, 1, 1286      , Message.FunctionCode.ReadInputRegister, "R", ""),      // 0x0001 for EC
                    new ModbusRegister("FW REL 1", false, 1, 1287       , Message.FunctionCode.ReadInputRegister, "R", ""),      // 100-999 Major firmware version
                    new ModbusRegister("FW REL 2", false, 1, 1288       , Message.FunctionCode.ReadInputRegister, "R", ""),      // 100-999 Minor firmware version
                    new ModbusRegister("HW VER", false, 1, 1289         , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1290       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 2, 1291       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("Reserved", false, 1, 1293       , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("NEG_VAL_REPRESENTATION", false, 1, 1294   , Message.FunctionCode.ReadInputRegister, "R", ""),
                    new ModbusRegister("MODBUS LOGICAL ADD", false, 1, 1295       , Message.FunctionCode.ReadInputRegister, "R/W", ""),
                    new ModbusRegister("MODBUS MODE", false, 1, 1296              , Message.FunctionCode.ReadInputRegister, "R/W", ""),
                    new ModbusRegister("BAUDRATE", false, 1, 1297                 , Message.FunctionCode.ReadInputRegister, "R/W", ""),
                    new ModbusRegister("EC RESET", false, 1, 1298                 , Message.FunctionCode.ReadInputRegister, "W", ""),
                    new ModbusRegister("PARTIAL EC CONTROL", false, 1, 1299       , Message.FunctionCode.ReadInputRegister, "W", ""),
                    new ModbusRegister("Reserved", false, 1, 1300                 , Message.FunctionCode.ReadInputRegister, "W", ""),
                    new ModbusRegister("ERROR CODE", false, 1, 1301               , Message.FunctionCode.ReadInputRegister, "R", "")
                };

        /// <summary>
        /// Ten labels in the same order as the ten -PAR rows of the register tables: plus and minus
        /// kWh, then VAh-L, VAh-C, varh-L and varh-C, each as a plus/minus pair. The spelling
        /// differs from those rows' Parameter strings, for example +kVAhLSYS-PAR here against
        /// +kVAhSYS-L-PAR in the tables. An exact string match between the two therefore only
        /// succeeds for the two kWh entries.
        /// </summary>
        public static string[] PartialCounters = { "+kWhSYS-PAR", "-kWhSYS-PAR", "+kVAhLSYS-PAR", "-kVAhLSYS-PAR", "+kVAhCSYS-PAR", "-kVAhCSYS-PAR",
                                       "+kvarhLSYS-PAR", "-kvarhLSYS-PAR", "+kvarhCSYS-PAR", "-kvarhCSYS-PAR"};
        /// <summary>
        /// Same ten-entry order as PartialCounters, lining up with the -PAR rows of
        /// MBRegistersEC_40A at addresses 54 through 90 in steps of 4. Index 0, +kWhP, corresponds
        /// to +kWh-PAR at 54, and index 9, -kvarhCP, corresponds to -kvarh-C-PAR at 90.
        /// </summary>
        public static string[] PartialCountersEC_40A = { "+kWhP", "-kWhP", "+kVAhLP", "-kVAhLP", "+kVAhCP", "-kVAhCP",
                                       "+kvarhLP", "-kvarhLP", "+kvarhCP", "-kvarhCP"};
        /// <summary>
        /// Holds 40 names, matching the SizeInWords of 40 on the ReadCoil OUT OF RANGE rows and the
        /// 40 entries of CoilBitsPosition. The two arrays pair by index: index 0, Low Voltage Phase
        /// 1, pairs with 2, and index 22, Low Current Neutral, pairs with 22. Reordering or
        /// resizing one array without the other breaks every pairing after the change.
        /// </summary>
        public static string[] CoilBits = {"Low Voltage Phase 1","Low Voltage Phase 2","Low Voltage Phase 3","Low Voltage System",
                            "High Voltage Phase 1","High Voltage Phase 2","High Voltage Phase 3","High Voltage System",
                            "IR Communication Status","Reserved",
                            "Low Voltage Line 12" ,"Low Voltage Line 23" ,"Low Voltage Line 31",
                            "High Voltage Line 12","High Voltage Line 23","High Voltage Line 31",
                            "Reserved","Reserved","Reserved","Reserved","Reserved","Reserved",
                            "Low Current Neutral","Low Current Phase 1","Low Current Phase 2","Low Current Phase 3",
                            "Low Current System", "High Current Neutral","High Current Phase 1","High Current Phase 2",
                            "High Current Phase 3","High Current System","Reserved","Reserved","Reserved","Reserved","Reserved","Reserved","Reserved","Frequency"};
        // The enabled bits of the coils give information on wire connection of instrument
        // See the datasheet for more information

        public static int[] CoilBitsPosition = {2,1,0,3, // Low Voltage Phases and System
                         6,5,4,7, // High Voltage Phases and System
                         8, // IR Communication Status
                         9, // Reserved
                         12, 11, 10, 15, 14, 13, // Low Voltage Lines and High Voltage Lines
                         16,17,18,19,20,21, // Reserved
                         22,25,24,23,26, // Low Current
                         27,30,29,28,31, // High Current
                         32,33,34,35,36,37,38,39}; // Reserved

        //----- Public Functions ---------------------------------------------------------------
        public Device()
        {
            // Assigning Unkwown matches the value a fresh field already holds, since it is the
            // enum's 0 member. The explicit line keeps the starting state visible in one place.
            ProcType = ProcessorType.Unkwown;
            // Unknown is 0 here too, so this restates the default value.
            // UpdateModbusRegisterGroups sends Unknown to the V1 groups.
            InstrType = InstrumentType.Unknown;
            // Needed, because COMModuleType.Unknown is 1 and the field's bare default is RS485
            // (0). Without this line every new Device would report an RS485 module.
            COMType = COMModuleType.Unknown;
            // Field initializers run before the constructor body, so this and the next lines
            // restate their initial values. If a default changes, both places must agree, because
            // the constructor's value is the one that remains.
            fw_ver = 0;
            // Resets the EC firmware number to 0 along with fw_ver, so neither number holds a
            // value until a caller stores one.
            ec_fw_ver = 0;
            // A new Device starts inactive. The class itself never switches this flag to true.
            communication_active = false;
            // Tariffs start enabled. The group table picked below keeps its tariff groups whatever
            // this flag says.
            tariffs_enabled = true;
            // A new Device starts without FW REL.2, even though MBRegisters defaults to
            // MBRegistersNew, which contains that row. Only an outside assignment turns this flag
            // on.
            has_fw_rel2 = false;
            // Without this assignment the auto-property would be null, and any read of
            // ModbusRegisterGroups before UpdateModbusRegisterGroups runs would fail. V1 matches
            // what UpdateModbusRegisterGroups picks for InstrumentType.Unknown. It also lines up
            // with the row order of the MBRegistersNew table that MBRegisters starts with.
            ModbusRegisterGroups = ModbusRegisterGroupsV1;
        }

        /// <summary>
        /// Display name of the device, backed by _Name. It starts as an empty string.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            // Stores whatever it is given, including null or an empty string, with no trimming or
            // check.
            set { _Name = value; }
        }

        /// <summary>
        /// Reads and writes _SerialNumber under the name COMSerialNumber.
        /// </summary>
        public string COMSerialNumber
        {
            // Returns the empty string from the initializer until a value is set.
            get { return _SerialNumber; }
            // Accepts any string or null. It does not check length or the ASCII-digit content
            // noted on the SERIAL NUMBER rows.
            set { _SerialNumber = value; }
        }

        /// <summary>
        /// The byte type limits the address to 0..255. It starts at 1 from _ModbusAddress.
        /// </summary>
        public byte ModbusAddress
        {
            get { return _ModbusAddress; }
            // Accepts any byte, including 0, with no further range check.
            set { _ModbusAddress = value; }
        }

        /// <summary>
        /// Starts at RTU. Switching to MODBUSTCP leaves ModbusAddress unchanged; TCPPort and
        /// IPAddress are separate settings that keep their own values.
        /// </summary>
        public ModbusModes ModbusMode
        {
            get { return _ModbusMode; }
            // A value cast from an int outside 0..2 is stored as is, because C# enums accept
            // undeclared integer values.
            set { _ModbusMode = value; }
        }

        /// <summary>
        /// Starts at 502. Its type is int, although TCP ports only span 0..65535.
        /// </summary>
        public int TCPPort
        {
            get { return _TCPPort; }
            // No range check is made, so a negative value or one above 65535 is stored unchanged.
            set { _TCPPort = value; }
        }

        /// <summary>
        /// The property shares its name with its type, System.Net.IPAddress. Inside this class the
        /// name IPAddress refers to the type in the field initializer and to the property
        /// elsewhere.
        /// </summary>
        public IPAddress IPAddress
        {
            get { return _IPAddress; }
            // Stores the given reference without copying or validating it, so null is accepted and
            // later reads of IPAddress return null.
            set { _IPAddress = value; }
        }
    }
}
