using System.IO;
using System.Security.Cryptography;

namespace 돛
{
    /// <summary>
    /// A second generation (elliptic curve) certificate under its obfuscated name: 덷(data) takes
    /// the TLV bytes, 돎() parses them, 덷() is the signed body, 돖 the signature, ls the authority
    /// reference (who signed it), lv the holder reference, 덷(data, signature) checks a signature made
    /// with this certificate's key and throws when it does not match.
    /// </summary>
    internal class 뎪 : 덷.뎺
    {
        public byte[] RawData = new byte[0];
        public byte[] 돖 = new byte[0];
        public CertificateReference ls = new();
        public CertificateReference lv = new();
        public byte[] DomainParameters = new byte[0];
        public byte[] PublicPoint = new byte[0];
        private int bodyOffset;
        private int bodyLength;
        private bool parsed;

        public override void 덷(Stream stream, int length = -1)
        {
            global::덷.뎜.덷(stream, out RawData, length);
            parsed = false;
        }

        public void 덷(byte[] data)
        {
            RawData = data ?? new byte[0];
            parsed = false;
        }

        public byte[] 덷() => RawData[bodyOffset..(bodyOffset + bodyLength)];

        /// <summary>
        /// Tags in the order of the certificate profile: 7F21 { 7F4E { 5F29 42 5F4C 7F49 { 06 86 }
        /// 5F20 5F25 5F24 } 5F37 }.
        /// </summary>
        public void 돎()
        {
            if (parsed) { return; }
            using MemoryStream stream = new(RawData);
            Expect(stream, 0x7F21);
            ReadLength(stream);
            bodyOffset = (int)stream.Position;
            Expect(stream, 0x7F4E);
            ReadLength(stream);
            Expect(stream, 0x5F29);
            Skip(stream);
            Expect(stream, 0x42);
            ls.Value = ReadValue(stream);
            Expect(stream, 0x5F4C);
            Skip(stream);
            Expect(stream, 0x7F49);
            ReadLength(stream);
            Expect(stream, 0x06);
            DomainParameters = ReadValue(stream);
            Expect(stream, 0x86);
            PublicPoint = ReadValue(stream);
            Expect(stream, 0x5F20);
            lv.Value = ReadValue(stream);
            Expect(stream, 0x5F25);
            Skip(stream);
            Expect(stream, 0x5F24);
            Skip(stream);
            bodyLength = (int)stream.Position - bodyOffset;
            Expect(stream, 0x5F37);
            돖 = ReadValue(stream);
            parsed = true;
        }

        /// <summary>
        /// The curve and the hash follow the domain parameters (brainpool or NIST, 256/384/512 bits);
        /// the signature is r and s side by side.
        /// </summary>
        public void 덷(byte[] data, byte[] signature)
        {
            돎();
            Oid oid = new(lornerex.App.bbApp.Crypto.Asn1DecodeOid(DomainParameters));
            int half = (PublicPoint.Length - 1) / 2;
            ECParameters key = new()
            {
                Curve = ECCurve.CreateFromOid(oid),
                Q = new ECPoint { X = PublicPoint[1..(1 + half)], Y = PublicPoint[(1 + half)..] },
            };
            HashAlgorithmName hash = half <= 32 ? HashAlgorithmName.SHA256 : half <= 48 ? HashAlgorithmName.SHA384 : HashAlgorithmName.SHA512;
            using ECDsa ecdsa = ECDsa.Create(key);
            if (!ecdsa.VerifyData(data, signature, hash)) { throw new CryptographicException("Signature mismatch"); }
        }

        private static void Expect(Stream stream, ushort tag)
        {
            int first = stream.ReadByte();
            int read = first;
            // Two-byte tags start with a byte whose low five bits are all set.
            if ((first & 0x1F) == 0x1F) { read = (first << 8) | stream.ReadByte(); }
            if (read != tag) { throw new InvalidDataException("Certificate tag " + tag.ToString("X") + " expected, " + read.ToString("X") + " found"); }
        }

        private static int ReadLength(Stream stream)
        {
            int first = stream.ReadByte();
            if (first < 0x80) { return first; }
            int length = 0;
            for (int i = 0; i < (first & 0x7F); i++) { length = (length << 8) | stream.ReadByte(); }
            return length;
        }

        private static byte[] ReadValue(Stream stream)
        {
            int length = ReadLength(stream);
            global::덷.뎜.덷(stream, out byte[] value, length);
            return value;
        }

        private static void Skip(Stream stream) => ReadValue(stream);
    }

    /// <summary>A certificate authority or holder reference (8 bytes); 덷() is its hex text.</summary>
    internal class CertificateReference
    {
        public byte[] Value = new byte[0];

        public string 덷() => System.Convert.ToHexString(Value);

        public override string ToString() => 덷();
    }
}

namespace 덷.돛
{
    /// <summary>
    /// The embedded root certificate of the second generation chain. The certificate itself is
    /// not part of the sources, so Data is empty and a check against the root fails.
    /// </summary>
    internal static class 돎
    {
        public static readonly byte[] Data = new byte[0];
    }
}
