using System.IO;
using lornerex.NorvaBex.Core;

namespace 덷
{
    /// <summary>
    /// The stream reader of the record decoders; the work is done by
    /// BinaryStreamHelper.
    /// </summary>
    internal class RecordStreamHelper : BinaryStreamHelper
    {
        public static void 덷(Stream stream, out byte value) => Read(stream, out value);

        /// <summary>One byte, returned.</summary>
        public static byte 돎(Stream stream) { Read(stream, out byte value); return value; }

        /// <summary>A two byte big-endian value, returned.</summary>
        public static ushort 돛(Stream stream) { Read(stream, out ushort value); return value; }

        public static void 덷(Stream stream, out byte[] value, int count) => Read(stream, out value, count);

        public static void 덷(Stream stream, out ushort value) => Read(stream, out value);

        public static void 덷(Stream stream, out uint value) => Read(stream, out value);

        public static void 덷(Stream stream, out int value) => Read(stream, out value);

        /// <summary>A three byte signed value (the GNSS coordinates).</summary>
        public static void 돎(Stream stream, out int value) => ReadInt24(stream, out value);

        public static void 덷(Stream stream, out char value) => Read(stream, out value);

        public static void 덷(Stream stream, byte[] value, int count) => Write(stream, value, count);

        /// <summary>Writes one byte.</summary>
        public static void 돎(Stream stream, byte value) => Write(stream, value);

        /// <summary>Whether both arrays hold the same bytes.</summary>
        public static bool 덷(byte[] first, byte[] second) => AreEqual(first, second);

        /// <summary>The bytes as one formatted string.</summary>
        public static string 덷(byte[] data) => FormatBytes(data);

        /// <summary>Text in the given code page (-1: the default).</summary>
        public static string 덷(byte[] data, int codePage) => DecodeText(data, codePage);

        /// <summary>Whether the text is a valid identifier.</summary>
        public static bool 덷(string text) => IsValidIdentifier(text);

        /// <summary>The 16 bits as a binary string.</summary>
        public static string 덷(ushort value) => ToBinaryString(value);
    }

    /// <summary>
    /// The base of the times the records hold: 1970-01-01 00:00 UTC.
    /// </summary>
    internal static class TimeBase
    {
        public static readonly DateTime 덷 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }

    /// <summary>
    /// A full card number (card type, issuing nation, number) under its obfuscated name: the
    /// readable TachoData.FullCardNumber.
    /// </summary>
    internal class 뎯 : TachoData.FullCardNumber
    {
        public 뎯()
        {
            IssuingMemberState = new 돠();
        }

        public 돠 up => (돠)IssuingMemberState;

        public TachoData.CardNumber uq => Number;

        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>A name (code page and 35 bytes) under its obfuscated name: TachoData.NameRecord.</summary>
    internal class 뎊 : TachoData.NameRecord
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>An address (code page and 35 bytes) under its obfuscated name: TachoData.AddressRecord.</summary>
    internal class 뎕 : TachoData.AddressRecord
    {
        public void 덷(Stream stream) => Read(stream);
    }

    /// <summary>
    /// Base of a record the decoders read from a stream; length is the record's size where the
    /// format gives one.
    /// </summary>
    internal abstract class StreamRecord
    {
        public abstract void 덷(Stream stream, int length = -1);

        /// <summary>The readable name of 덷(stream, length).</summary>
        public void Read(Stream stream, int length) => 덷(stream, length);
    }

    /// <summary>
    /// A record array: the record type byte, the size of one record, the number of records, then
    /// the records. 덷() names the record type the array holds.
    /// </summary>
    internal abstract class StreamRecordArray<T> : StreamRecord where T : StreamRecord, new()
    {
        public global::덷.RecordType RecordType;
        public ushort RecordSize;
        public List<T> Records = new();

        /// <summary>The record type the array is meant to hold.</summary>
        public abstract global::덷.RecordType 덷();

        /// <summary>Creates one record before it is read; a list may hand each record its context.</summary>
        public virtual T 돎() => new T();

        public override void 덷(Stream stream, int length = -1)
        {
            global::덷.RecordStreamHelper.덷(stream, out byte type);
            RecordType = (global::덷.RecordType)type;
            global::덷.RecordStreamHelper.덷(stream, out RecordSize);
            global::덷.RecordStreamHelper.덷(stream, out ushort count);
            Records = new List<T>(count);
            for (int i = 0; i < count; i++)
            {
                var record = 돎();
                record.덷(stream, RecordSize);
                Records.Add(record);
            }
        }

        /// <summary>The last record, or null when the array is empty.</summary>
        public T 돛() => Records.Count > 0 ? Records[Records.Count - 1] : null;
    }
}

namespace 돛
{
    /// <summary>
    /// A time record (4 bytes, seconds since 1970) under its obfuscated name: the readable
    /// TachoData.Vu.TimeReal.
    /// </summary>
    internal class 뎬 : TachoData.Vu.TimeReal
    {
        /// <summary>The time read.</summary>
        public DateTime 돛 { get => Value; set => Value = value; }

        /// <summary>Whether the time is set.</summary>
        public bool 덷() => IsValid();
    }
}
