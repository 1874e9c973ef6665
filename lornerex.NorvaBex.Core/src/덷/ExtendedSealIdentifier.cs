using lornerex.NorvaBex.Tools;
using System.IO;

namespace 덷;

/// <summary>
/// A 2-byte manufacturer code followed by an 8-byte seal number, both kept as raw bytes.
/// </summary>
class ExtendedSealIdentifier
{
    public void Read(Stream stream)
    {
        // manufacturer code raw value - byte[2]
        // sealIdentifier - byte[8]
        RecordStreamHelper.덷(stream, out ManufacturerCode, 2);
        RecordStreamHelper.덷(stream, out this.SealIdentifier, 8);
    }

    // 제조사 코드
    [bbTreezNode("manufacturerCode", true)]
    public byte[] ManufacturerCode = new byte[2];
    // seal 번호
    [bbTreezNode("sealIdentifier", true)]
    public byte[] SealIdentifier = new byte[8];
} // END class ExtendedSealIdentifier
