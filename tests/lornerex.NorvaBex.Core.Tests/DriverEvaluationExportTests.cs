/*
 * Round-trips a DriverDataSource through DriverEvaluationExportSource.FromSource and ToSource and
 * checks that two values survive. One is a GNSS position east of 35 degrees, including after
 * GNSSPositions' own byte form. The other is a card event's vehicle registration that contains a
 * space.
 */
using lornerex.NorvaBex.API.Interface;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class DriverEvaluationExportTests
{
    private static readonly DateTime At = new(2026, 1, 5, 6, 0, 0, DateTimeKind.Utc);

    [Fact]
    public void ExportedSource_KeepsAPlaceEastOf35Degrees()
    {
        // Kyiv: 180 + 30.5 is under 2^31 / 1e7, Moscow's 180 + 37.6 is over it.
        var source = new DriverDataSource();
        // Longitude 37.6 plus 180 is 217.6, which is above 2^31 / 1e7 = 214.7483648. Kyiv's 210.5
        // would stay below it.
        source.GNSSPositionsInternal.Add(At, new GNSSPosition(55.75, 37.6, 3, GNSSSource.Driving));

        var back = DriverEvaluationExportSource.FromSource(source).ToSource();

        var position = back.GNSSPositionsInternal.Dictionary[At];
        // Seven decimal places match the 1e7 scale.
        Assert.Equal(55.75, position.Latitude, 7);
        Assert.Equal(37.6, position.Longitude, 7);
        Assert.Equal(37.6, GNSSPositions.FromBytes(back.GNSSPositionsInternal.ToBytes()).Dictionary[At].Longitude, 7);
    }

    [Fact]
    public void ExportedSource_KeepsACardEventsRegistrationWithASpace()
    {
        var source = new DriverDataSource();
        source.DriverCardEventsInternal.Add(At, EventFaultType.CardConflict, At.AddHours(1), "1AB 2345");

        var back = DriverEvaluationExportSource.FromSource(source).ToSource();

        // The event is read back by an EventFaultKey made from the same start time and event type
        // it was added with.
        Assert.Equal("1AB 2345", back.DriverCardEventsInternal.Dictionary[new EventFaultKey(At, EventFaultType.CardConflict)].VehicleRegistrationIdentification);
    }
}
