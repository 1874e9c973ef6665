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
}
