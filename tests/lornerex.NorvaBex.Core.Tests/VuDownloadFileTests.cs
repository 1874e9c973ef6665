/*
 * Writes vehicle unit download files byte by byte with small big-endian helpers and checks what
 * VuDownloadFile.Load reads from them. The second generation test builds record arrays (type,
 * size, count, records) and checks the VIN, download time, period start, one card withdrawal time
 * and the number of activity change words. FirstGenerationDownload writes the fixed-layout first
 * generation blocks. Each block opens with a two-byte tag, and RawContent's length shows Load
 * consumed exactly the bytes written.
 */
using System.Text;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class VuDownloadFileTests
{
    /// <summary>
    /// Writes the low 16 bits of v, high byte first. Higher bits are dropped, so 0x12345 writes 23
    /// 45.
    /// </summary>
    private static void Word(MemoryStream s, int v) { s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

    /// <summary>
    /// Writes seconds since the Unix epoch as four big-endian bytes. One hour after the epoch
    /// writes 00 00 0E 10.
    /// </summary>
    private static void Time(MemoryStream s, DateTime t) { uint v = (uint)(t - DateTime.UnixEpoch).TotalSeconds; Word(s, (int)(v >> 16)); Word(s, (int)(v & 0xFFFF)); }

    /// <summary>
    /// Writes three big-endian bytes, so km must stay below 2^24. For example, 120000 (0x01D4C0)
    /// writes 01 D4 C0.
    /// </summary>
    private static void Odometer(MemoryStream s, int km) { s.WriteByte((byte)(km >> 16)); Word(s, km & 0xFFFF); }

    /// <summary>Text padded with spaces, optionally after a code page byte (1 = ISO 8859-1).</summary>
    private static void Text(MemoryStream s, string text, int length, bool codePage = true)
    {
        // The code page byte counts toward length, so a 36-byte field holds 35 characters.
        // PadRight never truncates, so longer text makes the field longer than length.
        if (codePage) { s.WriteByte(1); length--; }
        s.Write(Encoding.ASCII.GetBytes(text.PadRight(length)));
    }

    /// <summary>
    /// One nation byte plus a 14-byte text (code page byte and 13 characters) gives the 15 bytes
    /// used as the registration record size.
    /// </summary>
    private static void Registration(MemoryStream s, byte nation, string number) { s.WriteByte(nation); Text(s, number, 14); }

    /// <summary>A second generation record array: record type, record size, number of records, records.</summary>
    private static void Records(MemoryStream s, byte type, int size, int count, Action<MemoryStream> records)
    {
        // The size is written as given, not measured, so it must equal what each records call
        // writes. An empty array with size 0 and count 0 takes 5 bytes.
        s.WriteByte(type); Word(s, size); Word(s, count);
        for (int i = 0; i < count; i++) records(s);
    }

    private static void Empty(MemoryStream s, byte type) => Records(s, type, 0, 0, _ => { });

    [Fact]
    public void SecondGenerationDownload_IsDecodedFromItsRecordArrays()
    {
        var now = new DateTime(2026, 3, 3, 8, 0, 0, DateTimeKind.Utc);
        var day = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);
        var file = new MemoryStream();

        // Overview, second version (0x7631).
        file.WriteByte(0x76); file.WriteByte(0x31);
        Empty(file, 0x04); Empty(file, 0x0F);                 // certificates
        // Each declared size matches what is written: 17 text bytes with no code page, 15
        // registration bytes, 4 bytes per time, 8 for two times and 1 byte.
        Records(file, 0x0A, 17, 1, s => Text(s, "YS2R4X20005399401", 17, false));
        Records(file, 0x24, 15, 1, s => Registration(s, 0x1A, "2BC4567"));
        Records(file, 0x03, 4, 1, s => Time(s, now));
        Records(file, 0x13, 8, 1, s => { Time(s, day); Time(s, now); });
        Records(file, 0x02, 1, 1, s => s.WriteByte(0));
        Empty(file, 0x14); Empty(file, 0x10); Empty(file, 0x11);
        Records(file, 0x08, 64, 1, s => s.Write(new byte[64]));

        // Activities of one day, second version (0x7632).
        file.WriteByte(0x76); file.WriteByte(0x32);
        Records(file, 0x06, 4, 1, s => Time(s, day));
        Records(file, 0x05, 3, 1, s => Odometer(s, 5000));
        // The fields add up to the declared 131 bytes: 36 + 36 + 19 + 4 + 7 + 1 + 7 + 15 + 4 + 1 +
        // 1.
        Records(file, 0x0D, 131, 1, s =>
        {
            Text(s, "SVOBODA", 36); Text(s, "PETR", 36);
            s.WriteByte(1); s.WriteByte(0x1A); Text(s, "CZ00000000000100", 16, false); s.WriteByte(2);
            Time(s, new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc));
            Time(s, day.AddHours(5)); Odometer(s, 5000);
            s.WriteByte(0);
            // This 14:00 withdrawal time is what the test later reads back as CardWithdrawalTime.
            Time(s, day.AddHours(14)); Odometer(s, 5300);
            Registration(s, 0x1A, "2BC4567"); Time(s, day.AddDays(-1)); s.WriteByte(2);
            s.WriteByte(0);
        });
        // Each change is one 16-bit word. (3 << 11) | 300 = 6144 + 300 = 6444, with 3 above bit 11
        // and 300 in the low 11 bits.
        int[] changes = { 0, (3 << 11) | 300, 840 };
        // This array is written by hand with record size 2 and count 3, so the three words follow
        // directly.
        file.WriteByte(0x01); Word(file, 2); Word(file, changes.Length);
        foreach (int c in changes) Word(file, c);
        Empty(file, 0x1C); Empty(file, 0x16); Empty(file, 0x09); Empty(file, 0x22); Empty(file, 0x23);
        Records(file, 0x08, 64, 1, s => s.Write(new byte[64]));

        // The writes leave the position at the end, so the stream is rewound to the first tag.
        file.Position = 0;
        var vu = new global::돎.VuDownloadFile();
        vu.Load(file);

        Assert.Equal("YS2R4X20005399401", vu.GetVehicle().Identification.VehicleIdentificationNumber);
        Assert.Equal(now, vu.GetDownloadDate());
        var activity = Assert.Single(vu.ActivitiesG2_2);
        Assert.Equal(day, vu.GetPeriodBegin());
        var insertion = Assert.Single(activity.CardIWRecords.Records);
        Assert.Equal(day.AddHours(14), insertion.CardWithdrawalTime.돛);
        Assert.Equal(changes.Length, activity.ActivityChanges.Changes.Count);
    }

    /// <summary>
    /// A first generation download: overview (VIN WDB9066351S123456, plate 1AB2345, downloaded at
    /// now) and one day of activities with one card insertion (NOVAK JAN, driver slot, 06:00 to 15:00)
    /// and five activity changes.
    /// </summary>
    internal static MemoryStream FirstGenerationDownload(DateTime now, DateTime day)
    {
        var file = new MemoryStream();

        // First generation overview (0x7601): two certificates, then the signed body and signature.
        file.WriteByte(0x76); file.WriteByte(0x01);
        // Each of the two certificates is 194 bytes, and both are written as zeros.
        file.Write(new byte[194 * 2]);
        Text(file, "WDB9066351S123456", 17, false);
        Registration(file, 0x1A, "1AB2345");
        Time(file, now);
        Time(file, day); Time(file, now);                     // downloadable period
        file.WriteByte(0x11);                                 // card slots status
        // The last download entry is a time, 18 zero bytes and a 36-byte name field holding only
        // the code page byte and spaces.
        Time(file, now); file.Write(new byte[18]); Text(file, "", 36); // last download
        file.WriteByte(0); file.WriteByte(0);                 // no company locks, no controls
        file.Write(new byte[128]);

        // First generation activities of one day (0x7602).
        file.WriteByte(0x76); file.WriteByte(0x02);
        Time(file, day);
        Odometer(file, 120000);
        Word(file, 1);                                        // one card insertion
        Text(file, "NOVAK", 36); Text(file, "JAN", 36);
        file.WriteByte(1); file.WriteByte(0x1A); Text(file, "CZ12345678901200", 16, false);
        Time(file, new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc));
        Time(file, day.AddHours(6)); Odometer(file, 120000);
        file.WriteByte(0);                                    // driver slot
        Time(file, day.AddHours(15)); Odometer(file, 120450);
        Registration(file, 0x1A, "9Z99999"); Time(file, day.AddDays(-1));
        file.WriteByte(0);                                    // no manual input
        // Five words are written: 0, 6144 + 360, 4096 + 600, 6144 + 645 and 900. All five are
        // expected back.
        int[] changes = { 0, (3 << 11) | 360, (2 << 11) | 600, (3 << 11) | 645, 900 };
        Word(file, changes.Length);
        foreach (int c in changes) Word(file, c);
        file.WriteByte(0);                                    // no places
        Word(file, 0);                                        // no specific conditions
        // 128 zero bytes close the block, as they close the overview.
        file.Write(new byte[128]);

        // The stream is rewound so the caller gets it ready to read from the first tag.
        file.Position = 0;
        return file;
    }

    [Fact]
    public void VehicleUnitDownload_IsDecodedIntoOverviewAndDailyActivities()
    {
        var now = new DateTime(2026, 3, 3, 8, 0, 0, DateTimeKind.Utc);
        var day = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);
        var file = FirstGenerationDownload(now, day);

        // The same stream goes to IsVehicleUnitFile and then to Load without being rewound in
        // between.
        Assert.True(global::돎.VuDownloadFile.IsVehicleUnitFile(file));
        var vu = new global::돎.VuDownloadFile();
        vu.Load(file);

        Assert.Equal("WDB9066351S123456", vu.GetVehicle().Identification.VehicleIdentificationNumber);
        // The number is built on a hidden-string prefix (a placeholder here), so only its end is fixed.
        Assert.EndsWith("1AB2345", vu.GetVehicle().Identification.VehicleRegistrationNumber);
        Assert.Equal(now, vu.GetDownloadDate());
        var activity = Assert.Single(vu.Activities);
        Assert.Equal(day, vu.GetPeriodBegin());
        var insertion = Assert.Single(activity.CardIWRecords);
        Assert.Equal("NOVAK", insertion.vr.Surname.Text);
        Assert.Equal(day.AddHours(6), insertion.돎.돛);
        // 120450 is the odometer value written with the 15:00 withdrawal.
        Assert.Equal(120450u, insertion.vw.Value);
        Assert.Equal(5, activity.ActivityChanges.Count);
        // The raw content must be exactly as long as the written file, so no bytes are left over
        // or missing.
        Assert.Equal(vu.RawContent.Length, file.Length);
    }
}
