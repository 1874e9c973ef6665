/*
 * Reads a daily-work-period place entry: entry time, entry type, country, region and odometer,
 * then a GNSS place with authentication status.
 */
using System.IO;
using lornerex.NorvaBex.Tools;
using 돛;

namespace 덷;

class PlaceAuthRecord
{
    public void Read(Stream stream)
    {
        EntryTime.덷(stream, 4);
        EntryType.덷(stream);
        Country.덷(stream);
        Region.덷(stream);
        // Odometer gets length 0, while the entry time above gets 4.
        OdometerValue.덷(stream, 0);
        GnssPlaceAuth.Read(stream);
    }
    // good for debugging
    public override string ToString()
    {
        // Shows only the entry time, so two entries with the same time print alike.
        return EntryTime.ToString();
    }

    [bbTreezNode("EntryTime", true)]
    public global::돛.뎬 EntryTime = new();
    [bbTreezNode("EntryTypeDailyWorkPeriod", true)]
    public EntryType EntryType = new();
    [bbTreezNode("DailyWorkPeriodCountry", true)]
    public 돠 Country = new();
    [bbTreezNode("DailyWorkPeriodRegion", true)]
    public 뎖 Region = new();
    [bbTreezNode("VehicleOdometerValue", true)]
    public global::돛.덴 OdometerValue = new();
    [bbTreezNode("EntryGNSSPlaceAuthRecord", false)]
    public GnssPlaceAuthRecord GnssPlaceAuth = new();
} // END class PlaceAuthRecord
