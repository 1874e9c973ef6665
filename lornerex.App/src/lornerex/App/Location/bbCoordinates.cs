namespace lornerex.App.Location;

using System;
using lornerex.App.Calc;

/// <summary>
/// Geographic position in degrees (WGS84), with altitude and accuracy in metres. NaN marks an
/// invalid position.
/// </summary>
public struct bbCoordinates
{
    /// <summary>Mean earth radius in metres.</summary>
    public const double EARTH_RADIUS = 6371000.0;

    public static readonly bbCoordinates INVALID = new(double.NaN, double.NaN, double.NaN);

    public double Longitude;
    public double Latitude;
    public double Altitude;
    public double Accuracy;

    public bbCoordinates(double longitude, double latitude, double altitude = 0)
    {
        Longitude = longitude;
        Latitude = latitude;
        Altitude = altitude;
        Accuracy = 0;
    }

    public bool IsValid => !double.IsNaN(Longitude) && !double.IsNaN(Latitude)
                           && Math.Abs(Latitude) <= 90 && Math.Abs(Longitude) <= 180;

    /// <summary>
    /// Offset in metres (x east, y north) of the point (lon, lat) from origin, on the plane tangent
    /// at the origin.
    /// </summary>
    public static bbPointVect2D ToLocalPlane(bbCoordinates origin, double longitude, double latitude)
    {
        double lat0 = origin.Latitude * Math.PI / 180.0;
        double x = (longitude - origin.Longitude) * Math.PI / 180.0 * EARTH_RADIUS * Math.Cos(lat0);
        double y = (latitude - origin.Latitude) * Math.PI / 180.0 * EARTH_RADIUS;
        return new bbPointVect2D((float)x, (float)y);
    }

    /// <summary>Inverse of <see cref="ToLocalPlane"/>: the position x metres east and y north of origin.</summary>
    public static bbCoordinates FromLocalPlane(bbCoordinates origin, double x, double y)
    {
        double lat0 = origin.Latitude * Math.PI / 180.0;
        double lat = origin.Latitude + y / EARTH_RADIUS * 180.0 / Math.PI;
        double lon = origin.Longitude + x / (EARTH_RADIUS * Math.Cos(lat0)) * 180.0 / Math.PI;
        return new bbCoordinates(lon, lat, origin.Altitude) { Accuracy = origin.Accuracy };
    }

    /// <summary>Great-circle distance in metres (haversine).</summary>
    public double DistanceTo(bbCoordinates other)
    {
        double dLat = (other.Latitude - Latitude) * Math.PI / 180.0;
        double dLon = (other.Longitude - Longitude) * Math.PI / 180.0;
        double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                 + Math.Cos(Latitude * Math.PI / 180.0) * Math.Cos(other.Latitude * Math.PI / 180.0) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
        return 2 * EARTH_RADIUS * Math.Asin(Math.Min(1, Math.Sqrt(a)));
    }

    public override string ToString() => $"{Latitude:0.######}, {Longitude:0.######}";
}
