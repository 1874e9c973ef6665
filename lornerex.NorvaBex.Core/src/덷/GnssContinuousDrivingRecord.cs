/*
 * Reads one continuous-driving record as a timestamp, a place record and an odometer value, and
 * displays it by its timestamp alone.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷
{
  class GnssContinuousDrivingRecord
  {
    [bbTreezNode("TimeStamp", true, " = ", null)]
    public global::돛.뎬 TimeStamp = new global::돛.뎬();

    [bbTreezNode("GNSSPlaceRecord", false, " = ", null)]
    public 뎧 GnssPlaceRecord = new 뎧();

    [bbTreezNode("VehicleOdometerValue", true, " = ", null)]
    public global::돛.덴 VehicleOdometerValue = new global::돛.덴();

    public void Read(Stream stream)
    {
      // These three reads must stay in this order, because each one continues where the previous
      // one stopped.
      TimeStamp.덷(stream, 4);
      GnssPlaceRecord.덷(stream);
      VehicleOdometerValue.덷(stream, 0);
    }

    public override string ToString()
    {
      return $"{TimeStamp}";
    }
  }
}
