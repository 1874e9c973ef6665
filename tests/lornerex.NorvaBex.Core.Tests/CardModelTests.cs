using System.Text;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class CardModelTests
{
    private static void Word(MemoryStream s, int v) { s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

    private static void Time(MemoryStream s, DateTime t) { uint v = (uint)(t - DateTime.UnixEpoch).TotalSeconds; Word(s, (int)(v >> 16)); Word(s, (int)(v & 0xFFFF)); }

    /// <summary>A name field: code page 1, then 35 characters padded with spaces.</summary>
    private static void Name(MemoryStream s, string text) { s.WriteByte(1); s.Write(Encoding.ASCII.GetBytes(text.PadRight(35))); }

    private static void Record(MemoryStream s, int fileId, byte[] body) { Word(s, fileId); s.WriteByte(2); Word(s, body.Length); s.Write(body); }

    private static byte[] Body(Action<MemoryStream> write) { var s = new MemoryStream(); write(s); return s.ToArray(); }

    [Fact]
    public void Gen2DriverCardFile_IsImportedIntoTheDriverAndTheDaysActivities()
    {
        var day = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);
        int[] changes = { 0, (3 << 11) | (7 * 60), 11 * 60 + 30 };
        var dayRecord = Body(s =>
        {
            Word(s, 0); Word(s, 12 + 2 * changes.Length); Time(s, day); Word(s, 1); Word(s, 250);
            foreach (var c in changes) Word(s, c);
        });

        // Application identification: driver card, one event and fault per type, the activity
        // buffer's length, one record in each cyclic file.
        var applicationIdentification = Body(s =>
        {
            s.WriteByte(1); Word(s, 0x0100); s.WriteByte(1); s.WriteByte(1);
            Word(s, dayRecord.Length); Word(s, 1); Word(s, 1); Word(s, 1); Word(s, 1); Word(s, 1);
        });
        var identification = Body(s =>
        {
            s.WriteByte(0x0D); s.Write(Encoding.ASCII.GetBytes("DF000000123456" + "01"));
            Name(s, "Authority"); Time(s, day.AddYears(-1)); Time(s, day.AddYears(-1)); Time(s, day.AddYears(4));
            Name(s, "Mustermann"); Name(s, "Erika"); s.Write(new byte[] { 0x19, 0x80, 0x05, 0x17 }); s.Write(Encoding.ASCII.GetBytes("de"));
        });

        var file = new MemoryStream();
        Record(file, 0x0501, applicationIdentification);
        Record(file, 0xC101, new byte[8]);
        Record(file, 0xC108, new byte[8]);
        Record(file, 0x0520, identification);
        Record(file, 0x050E, Body(s => Time(s, day.AddDays(1))));
        Record(file, 0x0521, Body(s => { Name(s, "Licence office"); s.WriteByte(0x0D); s.Write(Encoding.ASCII.GetBytes("B072RRE2I55".PadRight(16))); }));
        Record(file, 0x0502, new byte[11 * 24]);
        Record(file, 0x0503, new byte[2 * 24]);
        Record(file, 0x0504, Body(s => { Word(s, 0); Word(s, 0); s.Write(dayRecord); }));
        Record(file, 0x0505, new byte[2 + 48]);
        Record(file, 0x0506, new byte[2 + 21]);
        Record(file, 0x0507, new byte[19]);
        Record(file, 0x0508, new byte[46]);
        Record(file, 0x0522, new byte[2 + 5]);
        Record(file, 0x0523, new byte[2 + 10]);
        Record(file, 0x0524, new byte[2 + 18]);

        Assert.True(돎.돜.덷(new MemoryStream(file.ToArray())));
        var card = Assert.IsType<돇.뎧>(돎.돜.덷(file.ToArray()));

        var driver = card.뎜();
        Assert.Equal("Mustermann", driver.PersonalInformation.FullName.Surname);
        Assert.Equal("Erika", driver.PersonalInformation.FullName.FirstName);
        Assert.Equal(new DateTime(1980, 5, 17), driver.PersonalInformation.DateOfBirth);
        Assert.Equal("B072RRE2I55", driver.DrivingLicenseInfo.DrivingLicenseNumber);

        var daily = Assert.Single(card.aop!.anz.amz.adr);
        Assert.Equal(day, daily.ado.돛);
        Assert.Equal(new[] { (day, 돎.뎠.덷), (day.AddHours(7), 돎.뎠.돇), (day.AddHours(11.5), 돎.뎠.덷) },
            daily.adp.Select(c => (c.wr, c.wq)).ToArray());
        Assert.Equal(day.AddDays(1), card.덳());
        Assert.Equal(day.AddDays(1), card.뎙());
    }
}
