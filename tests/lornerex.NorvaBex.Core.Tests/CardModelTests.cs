/*
 * Builds driver card downloads with CardFiles and checks how the card model reads them. In both
 * generations it checks the driver's names, birth date, licence and single day of activities, and
 * the start of names built from the card. For the first generation it also checks file signatures
 * against a certificate chain. That check uses three fresh RSA keys and swaps the static root key
 * resource for the test's own.
 */
using System.Numerics;
using System.Security.Cryptography;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class CardModelTests
{
    private static readonly DateTime Day = CardFiles.Day;

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DriverCardFile_IsImportedIntoTheDriverAndTheDaysActivities(bool gen2)
    {
        var data = CardFiles.DriverCardFile(gen2);

        Assert.True(돎.TachographCard.덷(new MemoryStream(data)));
        var card = Assert.IsType<돇.DriverCard>(돎.TachographCard.덷(data));
        // Exactly one of aop and aoo is set, depending on the generation; the daily records are
        // read from that one.
        Assert.Equal(gen2, card.aop != null);
        Assert.Equal(!gen2, card.aoo != null);

        var driver = card.뎜();
        Assert.Equal("Mustermann", driver.PersonalInformation.FullName.Surname);
        Assert.Equal("Erika", driver.PersonalInformation.FullName.FirstName);
        Assert.Equal(new DateTime(1980, 5, 17), driver.PersonalInformation.DateOfBirth);
        Assert.Equal("B072RRE2I55", driver.DrivingLicenseInfo.DrivingLicenseNumber);

        var daily = Assert.Single(gen2 ? card.aop!.anz.amz.adr : card.aoo!.amg.als.adr);
        Assert.Equal(Day, daily.ado.돛);
        // CardFiles writes the changes 0, (3 << 11) | 420 and 690; the low bits are minutes of the
        // day, so 420 gives 07:00 and 690 gives 11:30.
        Assert.Equal(new[] { (Day, 돎.ActivityKind.덷), (Day.AddHours(7), 돎.ActivityKind.돇), (Day.AddHours(11.5), 돎.ActivityKind.덷) },
            daily.adp.Select(c => (c.wr, c.wq)).ToArray());
        Assert.Equal(Day, card.돛());
        Assert.Equal(Day.AddDays(1), card.돇());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DriverCardFileName_StartsWithTheFirstNameInitial(bool gen2)
    {
        var card = 돎.TachographCard.덷(CardFiles.DriverCardFile(gen2));

        // E is the initial of the first name Erika, placed between two hidden texts.
        Assert.StartsWith(d.hb.돇돍() + "E" + d.hb.돇뎩() + "Mustermann", card.돎());
    }

    [Fact]
    public void FirstGenerationIdentsName_StartsWithTheSurnameInitial()
    {
        var file = new lornerex.NorvaBex.Tools.Tacho.bbTacho_File();
        file.Read_From_File(new MemoryStream(CardFiles.DriverCardFile(false)));

        Assert.StartsWith("C_M_Erika_", new lornerex.NorvaBex.Tools.Tacho.V1C_Card(file).Get_Idents_Name());
    }

    /// <summary>
    /// Big-endian and unsigned, right-aligned in size bytes: 65537 gives 01 00 01 at the end of
    /// eight bytes. A longer value makes CopyTo throw.
    /// </summary>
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
        // With 8-byte references and a 128-byte modulus the content is 1 + 8 + 7 + 4 + 8 + 128 + 8
        // = 164 bytes.
        content.Write(holder); content.Write(subject.Modulus); content.Write(Fixed(Number(subject.Exponent!), 8));
        var c = content.ToArray();
        var block = new byte[128];
        // One header byte, 106 content bytes, 20 hash bytes from 107 and the trailer at 127 fill
        // exactly 128 bytes.
        block[0] = 0x6A; Array.Copy(c, 0, block, 1, 106); SHA1.HashData(c).CopyTo(block, 107); block[127] = 0xBC;
        // A first byte below 0x80 keeps the block under the 1024-bit modulus; Fixed pads a shorter
        // result to 128 bytes.
        var signature = Fixed(BigInteger.ModPow(Number(block), Number(issuer.D!), Number(issuer.Modulus!)), 128);
        return signature.Concat(c.Skip(106)).Concat(authority).ToArray();
    }

    [Fact]
    public void FirstGenerationFiles_AreCheckedAgainstTheCertificateChain()
    {
        RSAParameters Key() { using var rsa = RSA.Create(1024); return rsa.ExportParameters(true); }
        var root = Key(); var memberState = Key(); var card = Key();
        byte[] rootId = { 0xFD, 0x45, 0x43, 0x20, 0x01, 0xFF, 0xFF, 0x01 }, memberStateId = { 0x0D, 0x44, 0x20, 0x20, 0x01, 0x00, 0x01, 0x01 }, cardId = { 0, 0, 0, 0, 0, 0, 0, 1 };

        // A file signature: the padded block 00 01 FF..FF 00, the SHA-1 digest header and the
        // SHA-1 of the data, raised to the card's private exponent; the signature of
        // EF_Application_Identification is of other data.
        byte[] Sign(byte[] data)
        {
            // The block is 00 01, then FF in bytes 2 to 91 with byte 92 left at 00, the 15-byte
            // header at 93 and the 20-byte digest at 108.
            var block = new byte[128]; block[1] = 1; Array.Fill(block, (byte)0xFF, 2, 90);
            new byte[] { 0x30, 0x21, 0x30, 0x09, 0x06, 0x05, 0x2B, 0x0E, 0x03, 0x02, 0x1A, 0x05, 0x00, 0x04, 0x14 }.CopyTo(block, 93);
            SHA1.HashData(data).CopyTo(block, 108);
            return Fixed(BigInteger.ModPow(Number(block), Number(card.D!), Number(card.Modulus!)), 128);
        }
        // File 0x0501 is signed over other data and 0x0520 and 0x0504 over their bodies; any other
        // file gets null, so no signature record is written for it.
        var data = CardFiles.DriverCardFile(false, (id, body) => id switch { 0x0501 => Sign(new byte[] { 1 }), 0x0520 or 0x0504 => Sign(body), _ => null },
            Certificate(memberState, memberStateId, card, cardId), Certificate(root, rootId, memberState, memberStateId));

        var saved = lornerex.NorvaBex.Tools.Tacho.bbTacho_Resources.Data;
        // The resource is static, so it is set to the test root's id, modulus and 8-byte exponent
        // and restored in finally.
        lornerex.NorvaBex.Tools.Tacho.bbTacho_Resources.Data = rootId.Concat(root.Modulus!).Concat(Fixed(Number(root.Exponent!), 8)).ToArray();
        try
        {
            var model = 돎.TachographCard.덷(data);
            model.뎛();
            var status = model.뎙().GetSets().ToDictionary(set => set.Type_First, set => set.GetStatus().Level());
            Assert.Equal(덷.ValidationLevel.덷, status[0x0520]);
            Assert.Equal(덷.ValidationLevel.덷, status[0x0504]);
            Assert.Equal(덷.ValidationLevel.돖, status[0x0501]);
            Assert.Equal(덷.ValidationLevel.돎, status[0x0505]);
            Assert.Equal(덷.ValidationLevel.돖, model.덳().Level());
        }
        finally
        {
            lornerex.NorvaBex.Tools.Tacho.bbTacho_Resources.Data = saved;
        }
    }
}
