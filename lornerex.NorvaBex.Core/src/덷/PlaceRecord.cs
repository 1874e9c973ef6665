/*
 * Reads the same place fields as PlaceAuthRecord, but with a GNSS place that has no status. It can
 * also be built from a 덯 and is ordered by time, entry type and country.
 */
using System;
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷;

class PlaceRecord: IComparable<PlaceRecord>
{
    /// <summary>
    /// Validity depends only on EntryTime; no other field is checked.
    /// </summary>
    public bool IsValid { get { return EntryTime.덷(); } }
    public void Read(Stream stream)
    {
        EntryTime.덷(stream, 4);
        EntryType.덷(stream);
        Country.덷(stream);
        Region.덷(stream);
        OdometerValue.덷(stream, 0);
        GnssPlace.Read(stream);
    }
    public static PlaceRecord From(덯 p)
    {
        PlaceRecord obj = new PlaceRecord();
        obj.EntryTime = p.wy;
        obj.EntryType = p.wz;
        obj.Country = p.xa;
        obj.Region = p.xb;
        obj.OdometerValue = p.xc;
        // p gives no GNSS part, so GnssPlace is a new GnssPlaceRecord that has never been read.
        obj.GnssPlace = new GnssPlaceRecord();
        return obj;
    }
    public override string ToString()
    {
        return EntryTime.ToString();
    }

    public int CompareTo(PlaceRecord other)
    {
        // Ties fall through to entry type and then to country. Region, odometer and GNSS are
        // ignored, so records differing only there compare as 0. A null other throws.
        int result = EntryTime.돛.CompareTo(other.EntryTime.돛);
        if(result != 0) return result;
        result = EntryType.wv.CompareTo(other.EntryType.wv);
        if(result != 0) return result;
        result = Country.tx.CompareTo(other.Country.tx);
        return result;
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
    [bbTreezNode("EntryGNSSPlaceRecord", false)]
    public GnssPlaceRecord GnssPlace = new();
} // END class PlaceRecord
