using System;

namespace ModbusMaster
{
    /// <summary>
    /// 바이트 값 분리 등 모드버스에 필요한 유틸리티들을 모은 클래스.
    /// </summary>
    public static class ModbusUtil
    {
        /// <summary>
        /// word 하이 바이트 리턴.
        /// </summary>
        /// <param name="b">바이트 int 값.</param>
        /// <returns>리턴 바이트</returns>
        public static byte GetHi(ushort b)
        {
            return (byte)(b >> 8);
        }

        /// <summary>
        /// word 로우 바이트 리턴.
        /// </summary>
        /// <param name="b">바이트 int 값</param>
        /// <returns>리턴 바이트</returns>
        public static byte GetLo(ushort b)
        {
            return (byte)(b & 0xFF);
        }

        /// <summary>
        /// word 하이 바이트 리턴.
        /// </summary>
        /// <param name="b">bool 값.</param>
        /// <returns>리턴 바이트</returns>
        public static byte GetHi(bool b)
        {
            if (b == true)
            {
                // An on state is sent as high byte 0xFF with low byte 0x00, and an off state as
                // both bytes 0x00.
                return 0xFF;
            }

            return 0x00;
        }

        /// <summary>
        /// word 로우 바이트 리턴.
        /// </summary>
        /// <param name="b">bool 값</param>
        /// <returns>리턴 바이트</returns>
        public static byte GetLo(bool b)
        {
            return 0x00;
        }

        /// <summary>
        /// bit 정보를 배열로 변환.
        /// </summary>
        /// <param name="res">바이트 배열 정보</param>
        /// <param name="startIndex">시작 인덱스</param>
        /// <param name="dataCount">데이터 카운트</param>
        /// <returns>bool 배열 정보</returns>
        public static bool[] DecodeBits(byte[] res, ushort startIndex, ushort dataCount)
        {
            // Byte count is startIndex plus whole bytes; a remainder adds one partial byte.
            // Example: startIndex 3, dataCount 10 gives 3 + 1 = 4, then 5 after the remainder.
            int byteCount = startIndex + dataCount / 8;
            if (dataCount % 8 != 0)
            {
                byteCount++;
            }

            // Two extra bytes past the data must exist in the reply, otherwise the request is
            // rejected before any bit is read.
            if ((byteCount + 2) > res.Length)
            {
                throw new ArgumentException("dataCount is too big. dataCount=" + dataCount + ", res.Length=" + res.Length + ". startIndex=" + startIndex);
            }

            bool[] arr = new bool[dataCount];
            int idx = 0;

            for (int j = startIndex; j < byteCount; j++)
            {
                int value = res[j];

                // Bits are taken least significant first, so bit 0 of the first data byte becomes
                // arr[0].
                for (int i = 0; i < 8; i++)
                {
                    if ((byte)(value & 0b0000_0001) == 0x00)
                    {
                        arr[idx] = false;
                    }
                    else
                    {
                        arr[idx] = true;
                    }

                    idx++;

                    value >>= 1;

                    // Stops inside the last byte so padding bits beyond dataCount never reach arr.
                    if (idx >= dataCount)
                    {
                        break;
                    }
                }
            }

            return arr;
        }

        /// <summary>
        /// ushort 정보를 배열로 변환.
        /// </summary>
        /// <param name="res">바이트 배열 정보</param>
        /// <param name="startIndex">시작 인덱스</param>
        /// <param name="dataCount">데이터 카운트</param>
        /// <returns>ushort 배열 정보</returns>
        public static ushort[] DecodeUshorts(byte[] res, ushort startIndex, ushort dataCount)
        {
            // Each register uses two bytes and two more must follow the data. Example: startIndex
            // 3, dataCount 2 needs at least 3 + 4 + 2 = 9 bytes.
            if ((startIndex + dataCount * 2 + 2) > res.Length)
            {
                throw new ArgumentException("dataCount is too big. dataCount=" + dataCount + ", res.Length=" + res.Length + ". startIndex=" + startIndex);
            }

            ushort[] arr = new ushort[dataCount];
            for (int i = 0; i < dataCount; i++)
            {
                // The first byte of each pair is the high byte, so bytes 0x12, 0x34 decode to
                // 0x1234.
                int value = res[startIndex + i * 2];
                value <<= 8;
                value += res[(startIndex + i * 2) + 1];

                arr[i] = (ushort)value;
            }

            return arr;
        }
    }
}
