/*
 * Reads a timestamp, accuracy, coordinates and authentication status in that fixed order, or
 * builds the same shape from a GnssPlaceRecord.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷;

class GnssPlaceAuthRecord
{
    public void Read(Stream stream)
    {
        TimeStamp.덷(stream, 4);
        Accuracy.Read(stream);
        Coordinates.Read(stream);
        AuthStatus.Read(stream);
    }
    public static GnssPlaceAuthRecord FromPlaceRecord(GnssPlaceRecord p)
    {
        GnssPlaceAuthRecord obj = new GnssPlaceAuthRecord();
        // The first three members are taken from p rather than read from a stream.
        obj.TimeStamp = p.TimeStamp;
        obj.Accuracy = p.Accuracy;
        obj.Coordinates = p.Coordinates;
        // The new status is never read, so its Value is the enum default, authenticated (0), not
        // suspect.
        obj.AuthStatus = new AuthenticationStatus();
        return obj;
    }

    [bbTreezNode("timeStamp", true)]
    public global::돛.뎬 TimeStamp = new();
    [bbTreezNode("gnssAccuracy", true)]
    public GnssAccuracy Accuracy = new();
    [bbTreezNode("geoCoordinates", false)]
    public GeoCoordinates Coordinates = new();
    [bbTreezNode("authenticationStatus", false)]
    public AuthenticationStatus AuthStatus = new();
} // END class GnssPlaceAuthRecord
