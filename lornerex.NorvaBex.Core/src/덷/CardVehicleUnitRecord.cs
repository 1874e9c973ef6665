/*
 * Decodes one record from a stream into four public fields in a fixed order; each field carries a
 * bbTreezNode attribute holding its label and " = ".
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷
{
  class CardVehicleUnitRecord
  {
    [bbTreezNode("TimeStamp", true, " = ", null)]
    public global::돛.뎬 TimeStamp = new global::돛.뎬();

    [bbTreezNode("ManufacturerCode", true, " = ", null)]
    public 돎.뎡 ManufacturerCode = new 돎.뎡();

    [bbTreezNode("DeviceID", true, " = ", null)]
    public byte DeviceId;

    [bbTreezNode("VuSoftwareVersion", true, " = ", null)]
    public 돎.덳 VuSoftwareVersion = new 돎.덳();

    public void Read(Stream stream)
    {
      // The layout is time (4 bytes), manufacturer code, one device ID byte, software version.
      TimeStamp.덷(stream, 4);
      ManufacturerCode.덷(stream);
      RecordStreamHelper.덷(stream, out DeviceId);
      VuSoftwareVersion.덷(stream);
    }

    public override string ToString()
    {
      // Only the time stamp is printed, so the other three fields never appear in this text.
      return $"{TimeStamp}";
    }
  }
}
