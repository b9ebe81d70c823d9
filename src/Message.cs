/*
 * Holds one outgoing Modbus request: a byte buffer, how many of its bytes are used, and the
 * register index its reply belongs to.
 */
namespace ModbusMaster
{
    public class Message
    {
        public enum FunctionCode
        {
            ReadCoil = 0x01,
            ReadHoldingRegister = 0x03,
            ReadInputRegister = 0x04,
            Diagnostics = 0x08,
            PresetMultipleRegisters = 0x10
        }

        public int Length;
        public byte[] MessageArray = new byte[260];
        public int RegisterIndex;
    }
}
