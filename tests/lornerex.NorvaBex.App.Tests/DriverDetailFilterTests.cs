/*
 * Sets the private messageDateInterval of view_setup_driver_detail by reflection and calls its
 * private FilterPassesDate on Message objects. A message must pass when its span overlaps the
 * interval, fail when it only touches either end, and always pass when its end is
 * DateTime.MinValue.
 */
using System.Reflection;
using lornerex.NorvaBex.API.Interface;
using Xunit;

namespace lornerex.NorvaBex.App.Tests;

/// <summary>The driver detail view's date filter: a message shows when it overlaps the chosen range.</summary>
[Collection("bbApp")]
public class DriverDetailFilterTests
{
    public DriverDetailFilterTests(AppFixture app) { }

    [Fact]
    public void MessagesOverlappingTheRangeShowTouchingOnesDoNotAndAMissingEndNeverExcludes()
    {
        var view = new view_setup_driver_detail();
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        DateTime from = new(2024, 3, 1, 0, 0, 0, DateTimeKind.Utc), to = new(2024, 3, 2, 0, 0, 0, DateTimeKind.Utc);
        typeof(view_setup_driver_detail).GetField("messageDateInterval", flags)!.SetValue(view, ((DateTime, DateTime)?)(from, to));
        MethodInfo passes = typeof(view_setup_driver_detail).GetMethod("FilterPassesDate", flags)!;
        bool Shows(DateTime begin, DateTime end) => (bool)passes.Invoke(view, new object[] { new Message { TimeBegin = begin, TimeEnd = end } })!;

        Assert.True(Shows(from.AddHours(-1), from.AddHours(1)));
        // The message ends exactly at from, and begins exactly at to in the case after, so sharing
        // a single instant does not count as overlapping.
        Assert.False(Shows(from.AddHours(-2), from));
        Assert.False(Shows(to, to.AddHours(1)));
        Assert.True(Shows(from.AddHours(-5), DateTime.MinValue));
    }
}
