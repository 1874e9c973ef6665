/*
 * Reads a place record made of entry time, entry type, country, region and odometer value, and
 * displays it as the entry time followed by the country.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷
{
  class PlaceRecordGen1
  {
    [bbTreezNode("EntryTime", true, " = ", null)]
    public global::돛.뎬 EntryTime = new global::돛.뎬();

    [bbTreezNode("EntryTypeDailyWorkPeriod", true, " = ", null)]
    public EntryType EntryTypeDailyWorkPeriod = new EntryType();

    [bbTreezNode("DailyWorkPeriodCountry", true, " = ", null)]
    public 돠 DailyWorkPeriodCountry = new 돠();

    [bbTreezNode("DailyWorkPeriodRegion", true, " = ", null)]
    public Region DailyWorkPeriodRegion = new Region();

    [bbTreezNode("VehicleOdometerValue", true, " = ", null)]
    public global::돛.덴 VehicleOdometerValue = new global::돛.덴();

    public void Read(Stream stream)
    {
      // The fields are read back to back from the same stream, so reordering these calls would
      // shift every later field.
      EntryTime.덷(stream, 4);
      EntryTypeDailyWorkPeriod.Read(stream);
      DailyWorkPeriodCountry.덷(stream);
      DailyWorkPeriodRegion.Read(stream);
      VehicleOdometerValue.덷(stream, 0);
    }

    public override string ToString()
    {
      return $"{EntryTime}{d.hb.돈()}{DailyWorkPeriodCountry}";
    }
  }
}
