using System.IO;

namespace 돛
{
    /// <summary>A first generation card certificate under its obfuscated name: EquipmentCertificate.</summary>
    class 뎩 : EquipmentCertificate
    {
        public void 돎(Stream stream) => Read(stream);
    }

    /// <summary>A first generation member state certificate under its obfuscated name: MemberStateCertificate.</summary>
    class 돓 : MemberStateCertificate
    {
        public void 돎(Stream stream) => Read(stream);
    }

    /// <summary>
    /// A second generation certificate under its obfuscated name: EccCertificate, with the calls
    /// of the chain check (parse, authority and holder references, body, signature, verify, load).
    /// </summary>
    class 뎪 : EccCertificate
    {
        public void 돎() => Parse();

        /// <summary>The certificate authority reference.</summary>
        public global::덷.KeyIdentifier ls => authorityReference;

        /// <summary>The certificate holder reference.</summary>
        public global::덷.KeyIdentifier lv => holderReference;

        public byte[] 돖 => signature;

        /// <summary>The signed body.</summary>
        public byte[] 덷() => Body();

        /// <summary>Throws unless the signature is valid for the data under this certificate's key.</summary>
        public void 덷(byte[] data, byte[] signedHash) => VerifySignature(data, signedHash);

        public void 덷(byte[] data) => Read(data);

        public void 덷(Stream stream, int length) => Read(stream, length);
    }

    /// <summary>The sensor installation data of a workshop card (the 16 byte key data).</summary>
    class SensorInstallationData
    {
        public byte[] aia = new byte[0];

        public void 덷(Stream stream) => global::덷.RecordStreamHelper.덷(stream, out aia, 16);
    }
}
