/*
 * Registers out-of-order change points in a MacroDayInterval and checks that Sum gives each code's
 * minutes between consecutive change points, clipped to the window asked for.
 */
using lornerex.NorvaBex.Core.Imp;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class MacroDayIntervalTests
{
    [Fact]
    public void Sum_CountsEachCodeFromItsChangePointToTheNext()
    {
        var day = new DateTime(2026, 1, 5);
        var list = new MacroDayInterval();
        // Registered out of order.
        list.Register(day.AddHours(10), day, "work", false);
        list.Register(day.AddHours(8), day, "drive", false);
        list.Register(day.AddHours(13), day, "drive", false);
        list.Register(day.AddHours(12), day, "work", false);

        string[] drive = { "drive" }, work = { "work" }, none = { "none" };
        // Before the first change point the default key applies; the last one runs on.
        Assert.Equal(120 + 11 * 60, list.Sum(day, day.AddDays(1), drive, "none"));
        // Work runs from 10:00 to 13:00. The repeated work at 12:00 adds nothing, so the total is
        // 180 minutes.
        Assert.Equal(180, list.Sum(day, day.AddDays(1), work, "none"));
        // "none" is the default key and covers 00:00 to 08:00, which is 480 minutes.
        Assert.Equal(8 * 60, list.Sum(day, day.AddDays(1), none, "none"));
        // The 09:00 to 11:00 window clips the intervals, so only 10:00 to 11:00 counts as work: 60
        // minutes.
        Assert.Equal(60, list.Sum(day.AddHours(9), day.AddHours(11), work, "none"));
    }
}
