/*
 * Tests that cloning a day keeps its overtime, holiday and night minutes, and that a day added
 * alone to its evaluation data reports no next day.
 */
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class DayTests
{
    [Fact]
    public void Clone_KeepsTheOvertimeAndHolidayMinutes()
    {
        var day = new global::NorvaBex.Core.Day(null!, new DateTime(2026, 1, 5)) { OvertimeMinutes = 90, HolidayMinutes = 480, NightMinutes = 30 };

        var copy = day.Clone(null!);

        Assert.Equal((90d, 480d, 30d), (copy.OvertimeMinutes, copy.HolidayMinutes, copy.NightMinutes));
    }

    [Fact]
    public void HasNext_IsFalseForTheLastDay()
    {
        var data = new 돛.EvaluationData();
        var t = new DateTime(2026, 1, 5, 6, 0, 0);
        for (int h = 0; h < 3; h++) data.돎().덷(t.AddHours(h), t, "code" + h, false);
        var day = new 돛.EvaluationDay(data, t);
        // The day is the only one in the list, so it is also the last.
        data.덳().Add(day);

        Assert.False(day.HasNext);
    }
}
