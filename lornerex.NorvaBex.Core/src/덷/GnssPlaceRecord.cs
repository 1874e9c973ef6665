/*
 * Reads a timestamp with length 4, an accuracy byte and coordinates in stream order;
 * GnssPlaceAuthRecord.FromPlaceRecord takes these three members.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷;

class GnssPlaceRecord
{
    public void Read(Stream stream)
    {
        TimeStamp.덷(stream, 4);
        Accuracy.Read(stream);
        Coordinates.Read(stream);
    }

    [bbTreezNode("timeStamp", true)]
    public global::돛.뎬 TimeStamp = new();
    [bbTreezNode("gnssAccuracy", true)]
    public GnssAccuracy Accuracy = new();
    [bbTreezNode("geoCoordinates", false)]
    public GeoCoordinates Coordinates = new();
} // END class GnssPlaceRecord
