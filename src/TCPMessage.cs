/*
 * Builds a Modbus TCP request: a seven-byte header (transaction ID, a zero protocol ID, a length
 * field and the unit ID), then the function code and the caller's data.
 */
using System;

namespace ModbusMaster
{
    internal class TCPMessage : Message
    {
        private int _TransactionID;

        private byte _UnitID;

        private FunctionCode _functionCode;

        /// <summary>
        /// Hides the base RegisterIndex; code that holds this object as a Message reads the base
        /// field, which this constructor leaves at 0.
        /// </summary>
        public new int RegisterIndex;

        public TCPMessage(int _RegisterIndex, int _TransactionID, int MessageLength, byte _UnitID,
            FunctionCode _functionCode, byte[] Data)
        {
            RegisterIndex = _RegisterIndex;
            TransactionID = _TransactionID;
            UnitID = _UnitID;
            this.functionCode = _functionCode;
            // The length field counts the unit ID and function code as well as the data, so a
            // MessageLength of 4 gives a field of 6 and a total Length of 12.
            MessageLength += 2;

            // Transaction ID is written big-endian, and only its low 16 bits are kept.
            MessageArray[0] = (byte)(TransactionID >> 8);
            MessageArray[1] = (byte)(TransactionID & 0xFF);
            MessageArray[2] = 0;
            MessageArray[3] = 0;
            MessageArray[4] = (byte)(MessageLength >> 8);
            MessageArray[5] = (byte)(MessageLength & 0xFF);
            MessageArray[6] = UnitID;
            MessageArray[7] = (byte)functionCode;
            // Data shorter than the given length throws here, to the caller.
            if (Data != null)
                Buffer.BlockCopy(Data, 0, MessageArray, 8, MessageLength - 2);

            Length = 6 + MessageLength;
        }

        public int TransactionID
        {
            get => _TransactionID;
            set => _TransactionID = value;
        }

        public byte UnitID
        {
            get => _UnitID;
            set => _UnitID = value;
        }

        public FunctionCode functionCode
        {
            get => _functionCode;
            set => _functionCode = value;
        }
    }
}
