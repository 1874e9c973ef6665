using System.IO;

namespace 덷
{
    /// <summary>A nation (one byte) under its obfuscated name: TachoData.NationNumeric.</summary>
    internal class 돠 : TachoData.NationNumeric
    {
        public byte tx { get => Value; set => Value = value; }

        public void 덷(Stream stream) => Read(stream);

        public void 돎(Stream stream) => Write(stream);
    }

    /// <summary>An equipment type (one byte) under its obfuscated name: TachoData.EquipmentType.</summary>
    internal class 돁 : TachoData.EquipmentType
    {
        public void 덷(Stream stream) => Read(stream);
    }
}

namespace 돛
{
    /// <summary>An odometer value (three bytes) under its obfuscated name: TachoData.Vu.OdometerShort.</summary>
    internal class 덴 : TachoData.Vu.OdometerShort
    {
    }
}
