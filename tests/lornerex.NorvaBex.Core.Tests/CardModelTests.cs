using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class CardModelTests
{
    private static void Word(MemoryStream s, int v) { s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

    private static void Time(MemoryStream s, DateTime t) { uint v = (uint)(t - DateTime.UnixEpoch).TotalSeconds; Word(s, (int)(v >> 16)); Word(s, (int)(v & 0xFFFF)); }

    /// <summary>A name field: code page 1, then 35 characters padded with spaces.</summary>
    private static void Name(MemoryStream s, string text) { s.WriteByte(1); s.Write(Encoding.ASCII.GetBytes(text.PadRight(35))); }

    private static byte[] Body(Action<MemoryStream> write) { var s = new MemoryStream(); write(s); return s.ToArray(); }

    private static readonly DateTime Day = new DateTime(2026, 3, 2, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// A driver card download in the card file layout: each file as identifier, record type (0
    /// first, 2 second generation data), length and body. One day of activities, one record in
    /// each cyclic file; the second generation has more event groups, longer vehicle and place
    /// records, two-byte place counts and pointers, and its own cyclic files.
    /// </summary>
    internal static byte[] DriverCardFile(bool gen2, Func<int, byte[], byte[]?>? sign = null, byte[]? cardCertificate = null, byte[]? caCertificate = null)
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
        Record(0x0502, new byte[(gen2 ? 11 : 6) * 24]);
        Record(0x0503, new byte[2 * 24]);
        Record(0x0504, Body(s => { Word(s, 0); Word(s, 0); s.Write(dayRecord); }));
        Record(0x0505, new byte[2 + (gen2 ? 48 : 31)]);
        Record(0x0506, new byte[gen2 ? 2 + 21 : 1 + 10]);
        Record(0x0507, new byte[19]);
        Record(0x0508, new byte[46]);
        Record(0x0522, new byte[gen2 ? 2 + 5 : 56 * 5]);
        if (gen2)
        {
            Record(0x0523, new byte[2 + 10]);
            Record(0x0524, new byte[2 + 18]);
        }
        return file.ToArray();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DriverCardFile_IsImportedIntoTheDriverAndTheDaysActivities(bool gen2)
    {
        var data = DriverCardFile(gen2);

        Assert.True(돎.돜.덷(new MemoryStream(data)));
        var card = Assert.IsType<돇.뎧>(돎.돜.덷(data));
        Assert.Equal(gen2, card.aop != null);
        Assert.Equal(!gen2, card.aoo != null);

        var driver = card.뎜();
        Assert.Equal("Mustermann", driver.PersonalInformation.FullName.Surname);
        Assert.Equal("Erika", driver.PersonalInformation.FullName.FirstName);
        Assert.Equal(new DateTime(1980, 5, 17), driver.PersonalInformation.DateOfBirth);
        Assert.Equal("B072RRE2I55", driver.DrivingLicenseInfo.DrivingLicenseNumber);

        var daily = Assert.Single(gen2 ? card.aop!.anz.amz.adr : card.aoo!.amg.als.adr);
        Assert.Equal(Day, daily.ado.돛);
        Assert.Equal(new[] { (Day, 돎.뎠.덷), (Day.AddHours(7), 돎.뎠.돇), (Day.AddHours(11.5), 돎.뎠.덷) },
            daily.adp.Select(c => (c.wr, c.wq)).ToArray());
        Assert.Equal(Day, card.돛());
        Assert.Equal(Day.AddDays(1), card.돇());
    }

    private static byte[] Fixed(BigInteger value, int size) { var b = value.ToByteArray(isUnsigned: true, isBigEndian: true); var r = new byte[size]; b.CopyTo(r, size - b.Length); return r; }

    private static BigInteger Number(byte[] bytes) => new BigInteger(bytes, isUnsigned: true, isBigEndian: true);

    /// <summary>
    /// A first generation certificate of the subject's key signed by the issuer with message
    /// recovery: the content (profile, authority reference, authorisation, end of validity,
    /// holder reference, modulus, exponent: 164 bytes) is split after 106 bytes; the signature
    /// recovers 6A, the first part, the SHA-1 of the content and BC; the card keeps signature,
    /// the remaining 58 bytes and the authority reference.
    /// </summary>
    private static byte[] Certificate(RSAParameters issuer, byte[] authority, RSAParameters subject, byte[] holder)
    {
        var content = new MemoryStream();
        content.WriteByte(1); content.Write(authority); content.Write(new byte[7]); content.Write(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF });
        content.Write(holder); content.Write(subject.Modulus); content.Write(Fixed(Number(subject.Exponent!), 8));
        var c = content.ToArray();
        var block = new byte[128];
        block[0] = 0x6A; Array.Copy(c, 0, block, 1, 106); SHA1.HashData(c).CopyTo(block, 107); block[127] = 0xBC;
        var signature = Fixed(BigInteger.ModPow(Number(block), Number(issuer.D!), Number(issuer.Modulus!)), 128);
        return signature.Concat(c.Skip(106)).Concat(authority).ToArray();
    }

    [Fact]
    public void FirstGenerationFiles_AreCheckedAgainstTheCertificateChain()
    {
        RSAParameters Key() { using var rsa = RSA.Create(1024); return rsa.ExportParameters(true); }
        var root = Key(); var memberState = Key(); var card = Key();
        byte[] rootId = { 0xFD, 0x45, 0x43, 0x20, 0x01, 0xFF, 0xFF, 0x01 }, memberStateId = { 0x0D, 0x44, 0x20, 0x20, 0x01, 0x00, 0x01, 0x01 }, cardId = { 0, 0, 0, 0, 0, 0, 0, 1 };

        // A file signature: the SHA-1 of the data at the end of a block below the card modulus,
        // raised to the card's private exponent; the signature of EF_Application_Identification
        // is of other data.
        byte[] Sign(byte[] data)
        {
            var block = new byte[128]; block[1] = 1; SHA1.HashData(data).CopyTo(block, 108);
            return Fixed(BigInteger.ModPow(Number(block), Number(card.D!), Number(card.Modulus!)), 128);
        }
        var data = DriverCardFile(false, (id, body) => id switch { 0x0501 => Sign(new byte[] { 1 }), 0x0520 or 0x0504 => Sign(body), _ => null },
            Certificate(memberState, memberStateId, card, cardId), Certificate(root, rootId, memberState, memberStateId));

        var saved = lornerex.NorvaBex.Tools.Tacho.bbTacho_Resources.Data;
        lornerex.NorvaBex.Tools.Tacho.bbTacho_Resources.Data = rootId.Concat(root.Modulus!).Concat(Fixed(Number(root.Exponent!), 8)).ToArray();
        try
        {
            var model = 돎.돜.덷(data);
            model.뎛();
            var status = model.뎙().덷().ToDictionary(set => set.Type_First, set => set.뎡().Level());
            Assert.Equal(덷.뎙.덷, status[0x0520]);
            Assert.Equal(덷.뎙.덷, status[0x0504]);
            Assert.Equal(덷.뎙.돖, status[0x0501]);
            Assert.Equal(덷.뎙.돎, status[0x0505]);
            Assert.Equal(덷.뎙.돖, model.덳().Level());
        }
        finally
        {
            lornerex.NorvaBex.Tools.Tacho.bbTacho_Resources.Data = saved;
        }
    }
}
