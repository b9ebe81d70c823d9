/*
 * Runs xUnit tests on the Modbus master. They check the bytes of serial and Modbus TCP request
 * frames, how register and coil values are decoded from replies, and how the static register
 * tables on Device line up with their register groups. The frame tests compare only the first
 * Length bytes of MessageArray, so the expected arrays are exactly the bytes that Length covers.
 */
using System;
using System.Linq;
using ModbusMaster;
using Xunit;

namespace ModbusMaster.Tests
{
    public class MessageTests
    {
        /// <summary>
        /// Takes the first Length bytes of MessageArray, so any later bytes in the buffer play no
        /// part in the assertions.
        /// </summary>
        private static byte[] Frame(Message message)
        {
            return message.MessageArray.Take(message.Length).ToArray();
        }

        [Fact]
        public void PollingReadRequestIsBuiltFromTheTableEntry()
        {
            // V1N, as QueryDevice asks for it: input registers 0 and 1 of slave 1.
            Device.ModbusRegister entry = Device.MBRegistersOld[0];
            // The expected frame is slave, function, start address high then low, then register
            // count high then low. It has no byte count and no data because the data count is 0
            // and the data is null.
            SerialMessage message = new SerialMessage(0x01, 0, entry.functionCode, entry.Address, entry.SizeInWords, 0, null);

            Assert.Equal(new byte[] { 0x01, 0x04, 0x00, 0x00, 0x00, 0x02 }, Frame(message));

            // FW REL.2 of the "New" three-phase table is an input register, as in every other table.
            entry = Device.MBRegistersNew.Single(register => register.Parameter == "FW REL.2");
            message = new SerialMessage(0x01, 0, entry.functionCode, entry.Address, entry.SizeInWords, 0, null);

            // The table entry gives address 0x0600, which appears as 0x06 0x00, and function 0x04,
            // the input-register read.
            Assert.Equal(new byte[] { 0x01, 0x04, 0x06, 0x00, 0x00, 0x02 }, Frame(message));
        }

        [Fact]
        public void PresetMultipleRegistersCarriesByteCountAndData()
        {
            // Device Setup's partial counter command on a "New" layout: 2 registers at 0x526.
            byte[] data = new byte[12];
            data[2] = 1;
            data[3] = 1;
            // The data array holds 12 bytes, but the byte count is 4, so only data[0..3] (00 00 01
            // 01) follow the 0x04 count byte in the frame.
            SerialMessage message = new SerialMessage(0x01, 0, Message.FunctionCode.PresetMultipleRegisters, 0x526, 2, 4, data);

            Assert.Equal(new byte[] { 0x01, 0x10, 0x05, 0x26, 0x00, 0x02, 0x04, 0x00, 0x00, 0x01, 0x01 }, Frame(message));
        }

        [Fact]
        public void ModbusTcpFrameCountsUnitAndFunctionInItsHeaderLength()
        {
            byte[] body = { 0x05, 0x24, 0x00, 0x02, 0x04, 0x00, 0x00, 0x00, 0x03 };
            // The first argument comes back as RegisterIndex. The second is the transaction id,
            // which opens the frame as 01 02.
            TCPMessage message = new TCPMessage(7, 0x0102, body.Length, 0x11, Message.FunctionCode.PresetMultipleRegisters, body);

            // The header is the transaction id, protocol 0 and a length of 0x000B. That length is
            // 9 data bytes plus the unit and function bytes, and the whole frame is 6 + 2 + 9 = 17
            // bytes.
            Assert.Equal(new byte[] { 0x01, 0x02, 0x00, 0x00, 0x00, 0x0B, 0x11, 0x10 }.Concat(body).ToArray(), Frame(message));
            Assert.Equal(17, message.Length);
            Assert.Equal(7, message.RegisterIndex);

            // No data: the header alone, as SerialMessage does; data shorter than its length: an error.
            message = new TCPMessage(0, 0x0102, 0, 0x11, Message.FunctionCode.ReadHoldingRegister, null);
            // With no data the header length falls to 2, covering only the unit and function
            // bytes.
            Assert.Equal(new byte[] { 0x01, 0x02, 0x00, 0x00, 0x00, 0x02, 0x11, 0x03 }, Frame(message));
            // The declared length is 11, but the body holds 9 bytes.
            Assert.ThrowsAny<ArgumentException>(() => new TCPMessage(0, 0x0102, body.Length + 2, 0x11, Message.FunctionCode.PresetMultipleRegisters, body));
        }
    }

    public class ModbusUtilTests
    {
        [Fact]
        public void RegistersAreDecodedHighByteFirstFromTheReply()
        {
            // 01 04 04 00 03 84 70 + CRC: V1N = 0x00038470.
            byte[] reply = { 0x01, 0x04, 0x04, 0x00, 0x03, 0x84, 0x70, 0x69, 0x60 };

            // Offset 3 skips slave, function and byte count. Each register is read high byte
            // first, so 00 03 gives 0x0003 and 84 70 gives 0x8470.
            Assert.Equal(new ushort[] { 0x0003, 0x8470 }, ModbusUtil.DecodeUshorts(reply, 3, 2));
        }

        [Fact]
        public void CoilsAreDecodedLeastSignificantBitFirst()
        {
            // 40 coils in 5 bytes; coil 2 ("Low Voltage Phase 1") and coil 39 ("Frequency") are set.
            byte[] reply = { 0x01, 0x01, 0x05, 0x04, 0x00, 0x00, 0x00, 0x80, 0x00, 0x00 };

            // Data starts at index 3. 0x04 in the first byte sets bit 2, which is coil 2. 0x80 in
            // the fifth byte sets bit 7, which is coil 4*8+7 = 39.
            bool[] coils = ModbusUtil.DecodeBits(reply, 3, 40);

            Assert.Equal(40, coils.Length);
            Assert.Equal(new[] { 2, 39 }, Enumerable.Range(0, 40).Where(i => coils[i]));
        }

        [Fact]
        public void ReplyShorterThanTheCountIsRejected()
        {
            // Two registers but only one register's data and the checksum.
            byte[] reply = { 0x01, 0x04, 0x04, 0x00, 0x03, 0x4B, 0x6E };

            // Bytes 3 to 6 do exist, yet the call must throw, so the decoder also needs room for
            // the two trailing checksum bytes (3+4+2 = 9 > 7).
            Assert.Throws<ArgumentException>(() => ModbusUtil.DecodeUshorts(reply, 3, 2));
            Assert.Throws<ArgumentException>(() => ModbusUtil.DecodeBits(reply, 3, 40));
        }
    }

    public class DeviceTests
    {
        [Theory]
        [InlineData(Device.InstrumentType.EC_1Ph_40A, true)]
        [InlineData(Device.InstrumentType.EC_1Ph_80A, false)]
        public void RegisterGroupsFollowTheInstrumentType(Device.InstrumentType type, bool ec40a)
        {
            Device device = new Device();
            device.InstrType = type;

            // The group choice reads InstrType, so the type has to be set before this call.
            device.UpdateModbusRegisterGroups();

            // Assert.Same expects the shared static group array itself, not a copy of it.
            Assert.Same(ec40a ? Device.ModbusRegisterGroupsEC_40A : Device.ModbusRegisterGroupsV1, device.ModbusRegisterGroups);
        }

        [Fact]
        public void GroupRangesStandOnTheRightTableEntries()
        {
            Device.ModbusRegister[][] tables =
            {
                Device.MBRegistersOld, Device.MBRegistersOld_1ph_80A, Device.MBRegistersOld_1ph_40A,
                Device.MBRegistersNew, Device.MBRegistersNew_1ph_80A, Device.MBRegistersNew_1ph_40A
            };
            foreach (Device.ModbusRegister[] table in tables)
            {
                // Tables with 192 entries use the V1 groups and the rest use the EC_40A groups.
                // The next line allows only the sizes 101 and 192.
                Device.ModbusRegisterGroup[] groups = table.Length == 192 ? Device.ModbusRegisterGroupsV1 : Device.ModbusRegisterGroupsEC_40A;
                Assert.Contains(table.Length, new[] { 101, 192 });
                Assert.Equal("REGISTER SET", table[table.Length - 1].Parameter);
                // Group Start and End values are indices into the table, not Modbus addresses.
                Assert.Equal("SERIAL NUMBER", table[groups[6].Start].Parameter);
                Assert.Equal("PARTIAL EC", table[groups[6].End].Parameter);
                if (table.Length == 192)
                {
                    Assert.Equal("OUT OF RANGE", table[groups[8].Start].Parameter);
                    // Entry 190 reads 40 coils, one for each position in CoilBitsPosition.
                    Assert.Equal(Message.FunctionCode.ReadCoil, table[190].functionCode);
                    Assert.Equal(40, table[190].SizeInWords);
                }
            }
            Assert.Equal("TYPE CODE", Device.MBRegistersEC_40A.Single(entry => entry.Address == 1286).Parameter);
            Assert.Equal(Device.CoilBits.Length, Device.CoilBitsPosition.Length);
            // Sorted, the positions are exactly 0 to 39, so each coil bit is mapped once and none
            // is left out.
            Assert.Equal(Enumerable.Range(0, 40), Device.CoilBitsPosition.OrderBy(bit => bit));
        }
    }
}
