using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class RestFinderTests
{
    [Fact]
    public void RestWindow_TakesTheRestsOfAtLeastTheMinimumWithin24Hours()
    {
        // Driving from 06:00, a 3 h rest at 10:00, driving from 13:00, a 9 h rest at 20:00,
        // driving again from 05:00 the next day; the driving code separates the rests.
        var t = new DateTime(2026, 1, 5, 6, 0, 0);
        var list = new 돎.덻();
        void Add(double hours, string code) => list.덷(new 돖.뎶(list, t.AddHours(hours), t, code));
        Add(0, d.hb.돫()); Add(4, d.hb.돐()); Add(7, d.hb.돫()); Add(14, d.hb.돐()); Add(23, d.hb.돫()); Add(26, d.hb.돫());
        var first = (돖.뎶)list[0];

        var split = new 돎.뎄(first, 24, 180.0);
        Assert.Equal(540.0, split.돀());
        Assert.Equal(720.0, split.뎚());
        Assert.False(new 돎.뎄(first, 24, 540.0).돛());
        Assert.True(new 돎.뎄(first, 24, 600.0).돎());
    }
}
