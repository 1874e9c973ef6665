/*
 * Checks that a vehicle added to a WelmerioTimeline with no downloaded data gets a driver slot and
 * a co-driver slot as its first two children, and that neither slot has any activities.
 */
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App.TimelinePages;
using Xunit;

namespace lornerex.NorvaBex.App.Tests;

/// <summary>The vehicle page's timeline (the page adds the loaded vehicle to it).</summary>
[Collection("bbApp")]
public class VehicleTimelineTests
{
    /// <summary>
    /// xUnit passes in the AppFixture of the bbApp collection, so this test shares the app set up
    /// for that collection. The body never uses the fixture.
    /// </summary>
    public VehicleTimelineTests(AppFixture app) { }

    [Fact]
    public void AVehicleWithoutDownloadedDataIsAddedWithEmptyDriverAndCoDriverSlots()
    {
        var timeline = new WelmerioTimeline();
        var node = timeline.AddVehicle(new Vehicle { Identity = "1AB 2345" });

        var driverSlot = Assert.IsType<WelmerioTimeline.DriverSlotNode>(node.Children[0]);
        var coDriverSlot = Assert.IsType<WelmerioTimeline.CoDriverSlotNode>(node.Children[1]);
        Assert.Empty(driverSlot.Activities);
        Assert.Empty(coDriverSlot.Activities);
    }
}
