using System;
using System.IO;

namespace lornerex.NorvaBex.Tools.Tacho
{
    /// <summary>
    /// Big-endian reads and writes of the tachograph file layout. Reads past the end throw.
    /// </summary>
    internal static class bbStd
    {
        public static byte Read_From_Stream_Byte(Stream oStream)
        {
            int iValue = oStream.ReadByte();
            if (iValue < 0)
            {
                throw new EndOfStreamException();
            }
            return (byte)iValue;
        }

        public static ushort Read_From_Stream_UInt16(Stream oStream)
        {
            return (ushort)((Read_From_Stream_Byte(oStream) << 8) | Read_From_Stream_Byte(oStream));
        }

        public static void Read_From_Stream(Stream oStream, out byte[] aBytes, int iCount)
        {
            aBytes = new byte[iCount];
            oStream.ReadExactly(aBytes, 0, iCount);
        }

        public static void Write_To_Stream(Stream oStream, byte iValue)
        {
            oStream.WriteByte(iValue);
        }

        public static void Write_To_Stream_UShort(Stream oStream, ushort iValue)
        {
            oStream.WriteByte((byte)(iValue >> 8));
            oStream.WriteByte((byte)iValue);
        }

        /// <summary>A count of -1 writes the whole array.</summary>
        public static void Write_To_Stream(Stream oStream, byte[] aBytes, int iCount)
        {
            oStream.Write(aBytes, 0, iCount < 0 ? aBytes.Length : iCount);
        }

        public static bool Equal_As_Bytes_Arrays(byte[] a, byte[] b)
        {
            return a != null && b != null && a.AsSpan().SequenceEqual(b);
        }
    }
}
