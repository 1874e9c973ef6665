using System.IO;

namespace lornerex.NorvaBex.Core.Gen2
{
    /// <summary>
    /// The stream reads of the Gen2 card decoder under the names it calls them by; the work is
    /// done by BinaryStreamHelper.
    /// </summary>
    internal class Gen2Util : BinaryStreamHelper
    {
        public static ushort readFromStream_uint16(Stream stream) => ReadWord(stream);

        public static byte readFromStream_byte(Stream stream) => ReadByteValue(stream);

        public static void readFromStream(Stream stream, out byte value) => Read(stream, out value);

        public static void readFromStream(Stream stream, out ushort value) => Read(stream, out value);

        public static void readFromStream(Stream stream, out uint value) => Read(stream, out value);

        public static void readFromStream(Stream stream, out byte[] value, int count) => Read(stream, out value, count);

        public static void copyStream(Stream target, Stream source, int count) => Copy(target, source, count);

        /// <summary>The first count bytes (all for -1) as one formatted string.</summary>
        public static string toHex(byte[] data, int count = -1) => FormatBytes(count < 0 || count >= data.Length ? data : data[..count]);
    }
}
