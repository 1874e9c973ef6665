/*
 * Turns two raw integers from the stream into decimal-degree latitude and longitude by splitting
 * each into whole degrees and minutes.
 */
using System.IO;
using lornerex.NorvaBex.Tools;

namespace 덷;

class GeoCoordinates
{
    public int RawLatitude;
    public int RawLongitude;
    // double
    [bbTreezNode("Latitude", true)]
    public double Latitude;
    // double
    [bbTreezNode("Longitude", true)]
    public double Longitude;
    public double nk => Latitude;
    public double nl => Longitude;
    public double ToDegrees(double Degree, double Minute, double Second)
    {
        return Degree + Minute / 60 + Second / 3600;
    }
    public void SplitRaw(int Raw, out double Degree, out double Minute)
    {
        // Raw is degrees*1000 plus minutes*10, so 51234 gives Minute 23.4 and Degree 51. Negative
        // raws keep the sign in both parts, so -51234 gives -51 and -23.4.
        Minute = Raw % 1000 / 10.0;
        Raw /= 1000;

        Degree = Raw;
    }
    public void Read(Stream stream)
    {
        double Degree = 0;
        double Minute = 0;

        RecordStreamHelper.돎(stream, out RawLatitude);
        this.SplitRaw(RawLatitude, out Degree, out Minute);
        // Seconds are passed as 0 because Minute already has a tenth; 51 and 23.4 give 51.39.
        Latitude = this.ToDegrees(Degree, Minute, 0);

        RecordStreamHelper.돎(stream, out RawLongitude);
        this.SplitRaw(RawLongitude, out Degree, out Minute);
        Longitude = this.ToDegrees(Degree, Minute, 0);
    }
} // END class GeoCoordinates
