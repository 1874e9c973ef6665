using lornerex.NorvaBex.Core.Model;
using lornerex.NorvaBex.Core.PlugIn;
using lornerex.NorvaBex.Core.PlugIn.Standard.Law.CZ.NV_589_2006;
using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class CzNormTests
{
    private static readonly DateTime Monday = new(2026, 1, 5);

    /// <summary>
    /// Monday to Friday from 06:00: 4 h driving, 45 min break, 4 h driving, then rest to 06:00
    /// the next day (Friday's rest runs to the next Monday); `wednesday` adds to Wednesday.
    /// </summary>
    private static DataDuty Week(Action<List<Tacho>, DateTime> wednesday = null)
    {
        var records = new List<Tacho>();
        void Add(DateTime from, DateTime to, string name) => records.Add(new Tacho(from, to, name, name == Loc.cLoad.Act_Rest));
        for (int d = 0; d < 5; d++)
        {
            DateTime t = Monday.AddDays(d).AddHours(6);
            Add(t, t.AddHours(4), Loc.cLoad.Act_Driving);
            Add(t.AddHours(4), t.AddMinutes(285), Loc.cLoad.Act_Break);
            Add(t.AddMinutes(285), t.AddMinutes(525), Loc.cLoad.Act_Driving);
            DateTime end = t.AddMinutes(525);
            if (d == 2 && wednesday != null)
            {
                wednesday(records, end);
                end = records[^1].End;
            }
            Add(end, Monday.AddDays(d == 4 ? 7 : d + 1).AddHours(6), Loc.cLoad.Act_Rest);
        }
        var data = new DataDuty();
        data.TachoRecords.AddRange(records);
        return data;
    }

    [Fact]
    public void CompliantWeek_YieldsNoAlert()
    {
        Assert.Empty(new Main_NV589_2006().Evaluate(Week()));
    }

    [Fact]
    public void DayWithTenHalfHoursDriving_YieldsTheDailyDrivingAlert()
    {
        // Wednesday: a second 45 min break and 2.5 h more driving, 630 min in all.
        var alerts = new Main_NV589_2006().Evaluate(Week((r, t) =>
        {
            r.Add(new Tacho(t, t.AddMinutes(45), Loc.cLoad.Act_Break, false));
            r.Add(new Tacho(t.AddMinutes(45), t.AddMinutes(195), Loc.cLoad.Act_Driving, false));
        }));
        var alert = Assert.IsType<POdpocinkuV10HTOText_CZ111_1994>(Assert.Single(alerts));
        Assert.Equal(Monday.AddDays(2).AddHours(6), alert.Start);
    }

    [Fact]
    public void DrivingOverFourHoursWithoutBreak_YieldsTheBreakAlert()
    {
        // Wednesday: 1 h more driving straight after the second 4 h, 540 min in all.
        var alerts = new Main_NV589_2006().Evaluate(Week((r, t) =>
            r.Add(new Tacho(t, t.AddHours(1), Loc.cLoad.Act_Driving, false))));
        Assert.IsType<PBreakText>(Assert.Single(alerts));
    }
}
