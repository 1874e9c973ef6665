using System.IO;
using lornerex.NorvaBex.Core;

namespace lornerex.NorvaBex.Tools.Tacho
{
    /// <summary>
    /// Big-endian reads and writes of the tachograph file layout under the names the card file set
    /// calls; the work is done by BinaryStreamHelper. Reads past the end throw.
    /// </summary>
    internal static class bbStd
    {
        public static byte Read_From_Stream_Byte(Stream oStream) => BinaryStreamHelper.ReadByteValue(oStream);

        public static ushort Read_From_Stream_UInt16(Stream oStream) => BinaryStreamHelper.ReadWord(oStream);

        public static void Read_From_Stream(Stream oStream, out byte[] aBytes, int iCount) => BinaryStreamHelper.Read(oStream, out aBytes, iCount);

        public static void Write_To_Stream(Stream oStream, byte iValue) => BinaryStreamHelper.Write(oStream, iValue);

        public static void Write_To_Stream_UShort(Stream oStream, ushort iValue) => BinaryStreamHelper.WriteWord(oStream, iValue);

        /// <summary>A count of -1 writes the whole array.</summary>
        public static void Write_To_Stream(Stream oStream, byte[] aBytes, int iCount) => BinaryStreamHelper.Write(oStream, aBytes, iCount);

        public static bool Equal_As_Bytes_Arrays(byte[] a, byte[] b) => a != null && b != null && BinaryStreamHelper.AreEqual(a, b);
    }
}
