/*
 * Builds the first bytes of a Modbus serial request: slave address, function code, then start
 * address and point count, each as two big-endian bytes, so address 0x1234 gives 0x12, 0x34. Only
 * the register-write code adds a byte count and data.
 */
using System;

namespace ModbusMaster
{
    public class SerialMessage : Message
    {
        public SerialMessage(byte SlaveAddress, int _RegisterIndex, FunctionCode functionCode, int Address,
            int NumberOfPoints, byte ByteCount, byte[] Data)
        {
            RegisterIndex = _RegisterIndex;
            MessageArray = new byte[256];
            MessageArray[0] = SlaveAddress;
            MessageArray[1] = (byte)functionCode;
            // Bits of Address and NumberOfPoints above the low 16 are dropped.
            MessageArray[2] = (byte)((Address & 0xFF00) >> 8);
            MessageArray[3] = (byte)(Address & 0xFF);
            MessageArray[4] = (byte)((NumberOfPoints & 0xFF00) >> 8);
            MessageArray[5] = (byte)(NumberOfPoints & 0xFF);
            // Length counts only the bytes written here.
            Length = 6;
            switch (functionCode)
            {
                case FunctionCode.ReadCoil:
                    {
                        break;
                    }
                case FunctionCode.ReadHoldingRegister:
                    {
                        break;
                    }
                case FunctionCode.ReadInputRegister:
                    {
                        break;
                    }
                case FunctionCode.Diagnostics:
                    {
                        break;
                    }
                case FunctionCode.PresetMultipleRegisters:
                    {
                        // The byte count goes at offset 6 and the data from offset 7, so Length
                        // becomes 7 + ByteCount. With null Data those bytes stay zero but are
                        // still counted, and ByteCount must not exceed 249 to fit the 256-byte
                        // buffer.
                        MessageArray[6] = ByteCount;
                        ++Length;
                        Length += ByteCount;
                        if (Data != null)
                            Buffer.BlockCopy(Data, 0, MessageArray, 7, (int)ByteCount);
                        break;
                    }
            }
        }
    }
}
