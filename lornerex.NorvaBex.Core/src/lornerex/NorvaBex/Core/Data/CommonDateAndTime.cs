using System.IO;

namespace lornerex.NorvaBex.Core.Data
{
    /// <summary>
    /// A date and time of the card data (TimeReal: 4 bytes, seconds since 1970) in the form the
    /// Gen2 decoder reads it; 時間値 is the value read.
    /// </summary>
    class CommonDateAndTime : TachoData.Vu.TimeReal
    {
        public DateTime 時間値 => Value;

        public void readFromStream(Stream stream, int size = 4) => 덷(stream, size);
    }

    /// <summary>
    /// A number of the card data; the Gen2 decoder reads odometer values as 3-byte big-endian
    /// integers.
    /// </summary>
    class CommonInt
    {
        public int Value;

        public void readFromStream_UInt24(Stream stream, int unused)
        {
            BinaryStreamHelper.Read(stream, out byte[] b, 3);
            Value = b[0] * 65536 + b[1] * 256 + b[2];
        }

        public override string ToString() => Value.ToString();
    }
}
