using System.Text;

namespace lornerex.NorvaBex.Core.Tests;

/// <summary>Driver card downloads built byte by byte in the card file layout (shared with the app tests).</summary>
internal static class CardFiles
{
    private static void Word(MemoryStream s, int v) { s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

    private static void Time(MemoryStream s, DateTime t) { uint v = (uint)(t - DateTime.UnixEpoch).TotalSeconds; Word(s, (int)(v >> 16)); Word(s, (int)(v & 0xFFFF)); }

    /// <summary>A name field: code page 1, then 35 characters padded with spaces.</summary>
    private static void Name(MemoryStream s, string text) { s.WriteByte(1); s.Write(Encoding.ASCII.GetBytes(text.PadRight(35))); }

    /// <summary>A vehicle registration: nation (Germany), code page 1, then 13 characters padded with spaces.</summary>
    private static void Registration(MemoryStream s, string number) { s.WriteByte(0x0D); s.WriteByte(1); s.Write(Encoding.ASCII.GetBytes(number.PadRight(13))); }

    private static void Odometer(MemoryStream s, int km) { s.WriteByte((byte)(km >> 16)); Word(s, km); }

    private static byte[] Body(Action<MemoryStream> write) { var s = new MemoryStream(); write(s); return s.ToArray(); }

    internal static readonly DateTime Day = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// A driver card download in the card file layout: each file as identifier, record type (0
    /// first, 2 second generation data), length and body. One day of activities, one record in
    /// each cyclic file; the second generation has more event groups, longer vehicle and place
    /// records, two-byte place counts and pointers, and its own cyclic files. With records, the
    /// first event (time overlap 06:00-06:30), vehicle used (07:00-11:30, 1000-1250 km), place
    /// (Germany, begin 07:00) and specific condition (ferry/train crossing begin 12:00) are set;
    /// else they are empty.
    /// </summary>
    internal static byte[] DriverCardFile(bool gen2, Func<int, byte[], byte[]?>? sign = null, byte[]? cardCertificate = null, byte[]? caCertificate = null, bool records = false)
    {
        int[] changes = { 0, (3 << 11) | (7 * 60), 11 * 60 + 30 };
        var dayRecord = Body(s =>
        {
            Word(s, 0); Word(s, 12 + 2 * changes.Length); Time(s, Day); Word(s, 1); Word(s, 250);
            foreach (var c in changes) Word(s, c);
        });
        var file = new MemoryStream();
        void Block(int fileId, int type, byte[] body) { Word(file, fileId); file.WriteByte((byte)type); Word(file, body.Length); file.Write(body); }
        void Record(int fileId, byte[] body)
        {
            Block(fileId, gen2 ? 2 : 0, body);
            if (sign?.Invoke(fileId, body) is byte[] signature) Block(fileId, gen2 ? 3 : 1, signature);
        }
        // The body of a file whose first record is written when records are asked for: the
        // pointer (pointerSize bytes), the record, zeros up to size.
        byte[] Cyclic(int size, int pointerSize, Action<MemoryStream> first) => Body(s =>
        {
            s.Write(new byte[pointerSize]);
            if (records) first(s);
            s.Write(new byte[size - s.Length]);
        });

        Record(0x0501, Body(s =>
        {
            s.WriteByte(1); Word(s, 0x0100); s.WriteByte(1); s.WriteByte(1); Word(s, dayRecord.Length); Word(s, 1);
            if (gen2) { Word(s, 1); Word(s, 1); Word(s, 1); Word(s, 1); } else s.WriteByte(1);
        }));
        Record(gen2 ? 0xC101 : 0xC100, cardCertificate ?? new byte[194]);
        Record(0xC108, caCertificate ?? new byte[194]);
        Record(0x0520, Body(s =>
        {
            s.WriteByte(0x0D); s.Write(Encoding.ASCII.GetBytes("DF000000123456" + "01"));
            Name(s, "Authority"); Time(s, Day.AddYears(-1)); Time(s, Day.AddYears(-1)); Time(s, Day.AddYears(4));
            Name(s, "Mustermann"); Name(s, "Erika"); s.Write(new byte[] { 0x19, 0x80, 0x05, 0x17 }); s.Write(Encoding.ASCII.GetBytes("de"));
        }));
        Record(0x050E, Body(s => Time(s, Day.AddDays(1))));
        Record(0x0521, Body(s => { Name(s, "Licence office"); s.WriteByte(0x0D); s.Write(Encoding.ASCII.GetBytes("B072RRE2I55".PadRight(16))); }));
        Record(0x0502, Cyclic((gen2 ? 11 : 6) * 24, 0, s => { s.WriteByte(0x03); Time(s, Day.AddHours(6)); Time(s, Day.AddHours(6.5)); Registration(s, "B AB 123"); }));
        Record(0x0503, new byte[2 * 24]);
        Record(0x0504, Body(s => { Word(s, 0); Word(s, 0); s.Write(dayRecord); }));
        Record(0x0505, Cyclic(2 + (gen2 ? 48 : 31), 2, s =>
        {
            Odometer(s, 1000); Odometer(s, 1250); Time(s, Day.AddHours(7)); Time(s, Day.AddHours(11.5)); Registration(s, "B AB 123"); Word(s, 1);
            if (gen2) s.Write(Encoding.ASCII.GetBytes("WDB9066351S123456"));
        }));
        Record(0x0506, Cyclic(gen2 ? 2 + 21 : 1 + 10, gen2 ? 2 : 1, s => { Time(s, Day.AddHours(7)); s.WriteByte(0); s.WriteByte(0x0D); s.WriteByte(0); Odometer(s, 1000); }));
        Record(0x0507, new byte[19]);
        Record(0x0508, new byte[46]);
        Record(0x0522, Cyclic(gen2 ? 2 + 5 : 56 * 5, gen2 ? 2 : 0, s => { Time(s, Day.AddHours(12)); s.WriteByte(3); }));
        if (gen2)
        {
            Record(0x0523, new byte[2 + 10]);
            Record(0x0524, new byte[2 + 18]);
        }
        return file.ToArray();
    }
}
