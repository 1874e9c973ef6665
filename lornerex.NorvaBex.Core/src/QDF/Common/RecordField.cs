using System;
using System.IO;
using QDF.Elements;

namespace QDF.Common
{
    /// <summary>The field reader of the VU download reader: BinaryStreamHelper under the names it calls.</summary>
    internal class RecordField : lornerex.NorvaBex.Core.BinaryStreamHelper
    {
        public static ushort ReadUshort(Stream stream) => ReadWord(stream);

        public static byte ReadByte(Stream stream) => ReadByteValue(stream);

        /// <summary>Copies count bytes of source into target.</summary>
        public static void Read(Stream target, Stream source, int count) => Copy(target, source, count);
    }

    /// <summary>
    /// The outcome of a block's signature check: the signature status 덷.SignatureStatus under the reader's
    /// names (void = not checked yet).
    /// </summary>
    internal class DataTreezValidationAna : global::덷.SignatureStatus
    {
        public DataTreezValidationAna(string message) : base(message) { }

        private DataTreezValidationAna(global::덷.ValidationLevel level, string message) : base(level, message) { }

        public static DataTreezValidationAna DataTreezVoid() => new(global::덷.ValidationLevel.돎, nameof(DataTreezVoid));

        public static DataTreezValidationAna DataTreezValid() => new(global::덷.ValidationLevel.덷, nameof(DataTreezValid));
    }

    /// <summary>
    /// A first generation block signature (128 bytes, RSA). Its check needs the European root key
    /// to open the member state certificate; that key is not part of the sources, so Verify reports
    /// the block as not checkable.
    /// </summary>
    internal class Signature
    {
        public byte[] bytes = new byte[0];

        public void Read(Stream stream) => RecordField.Read(stream, out bytes, 128);

        public void Verify(MemberStateCertificate memberState, VuCertificate certificate, byte[] data)
        {
            if (memberState.bytes.Length != 194 || certificate.bytes.Length != 194) { throw new InvalidDataException("No first generation certificates"); }
            throw new NotSupportedException("No first generation root key");
        }
    }

    /// <summary>A second generation block signature: a signature record array of one record.</summary>
    internal class SignatureGen2
    {
        public global::덷.RecordEntryC array = new();

        public Signature Value => new() { bytes = array.돛()?.Value ?? new byte[0] };

        public void Read(Stream stream) => array.덷(stream);
    }

    /// <summary>
    /// The certificate of the vehicle unit that signed the second generation blocks, with the
    /// member state certificate that signed it.
    /// </summary>
    internal class VuCertificateChain
    {
        public global::뎡.MemberStateCertificateGen2 memberStateCertificate;
        public global::뎡.VuCertificateGen2 vuCertificate;

        public VuCertificateChain(global::뎡.MemberStateCertificateGen2 memberStateCertificate, global::뎡.VuCertificateGen2 vuCertificate)
        {
            this.memberStateCertificate = memberStateCertificate;
            this.vuCertificate = vuCertificate;
        }

        /// <summary>Checks the unit certificate with the member state key, then the data with the unit key; throws on a mismatch.</summary>
        public void Verify(byte[] data, byte[] signature)
        {
            vuCertificate.돎();
            memberStateCertificate.돎();
            if (vuCertificate.ls.덷() != memberStateCertificate.lv.덷()) { throw new InvalidDataException("Certificate chain broken"); }
            memberStateCertificate.덷(vuCertificate.덷(), vuCertificate.돖);
            vuCertificate.덷(data, signature);
        }
    }
}
