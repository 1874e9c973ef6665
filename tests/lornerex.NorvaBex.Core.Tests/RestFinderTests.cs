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
        var list = new 돎.ChangePointList();
        void Add(double hours, string code) => list.덷(new 돖.ActivityEntry(list, t.AddHours(hours), t, code));
        Add(0, d.hb.돫()); Add(4, d.hb.돐()); Add(7, d.hb.돫()); Add(14, d.hb.돐()); Add(23, d.hb.돫()); Add(26, d.hb.돫());
        var first = (돖.ActivityEntry)list[0];

        var split = new 돎.EntryRunList(first, 24, 180.0);
        Assert.Equal(540.0, split.돀());
        Assert.Equal(720.0, split.뎚());
        Assert.False(new 돎.EntryRunList(first, 24, 540.0).돛());
        Assert.True(new 돎.EntryRunList(first, 24, 600.0).돎());
    }
}

public class EvaluationDataTests
{
    [Fact]
    public void LongestRest_JoinsAdjacentRestEntriesAndIsCutByDrivingAndTheWindow()
    {
        // Rest 2 h then another rest code 3 h (one run of 5 h), driving 1 h, rest 4 h, driving.
        var t = new DateTime(2026, 1, 5, 0, 0, 0);
        var data = new 돛.EvaluationData();
        var list = data.돎();
        void Add(double hours, string code) => list.덷(new 돖.ActivityEntry(list, t.AddHours(hours), t, code));
        Add(0, d.hb.돐()); Add(2, d.hb.뎚뎴()); Add(5, d.hb.돫()); Add(6, d.hb.돐()); Add(10, d.hb.돫()); Add(11, d.hb.돫());

        Assert.Equal(300.0, 돎.LongestActivityRun.덷(data, t, t.AddHours(11)));
        Assert.Equal(240.0, 돎.LongestActivityRun.덷(data, t.AddHours(1), t.AddHours(11)));
        Assert.Equal(540.0, list.덷(t, t.AddHours(11), new[] { d.hb.돐(), d.hb.뎚뎴() }, string.Empty));
    }

    [Fact]
    public void RestPlace_IsTheLastPlaceEntryWithinADayOfTheActivityFourHoursIntoTheRest()
    {
        // Driving from 00:00, a rest from 10:00; the activity in force at 14:00 started at 10:00.
        // Of the places 20 h before, 23 h after and 25 h after it, the last within a day counts.
        var t = new DateTime(2026, 1, 5, 0, 0, 0);
        var data = new 돛.EvaluationData();
        var list = data.돎();
        list.덷(new 돖.ActivityEntry(list, t, t, d.hb.돫()));
        list.덷(new 돖.ActivityEntry(list, t.AddHours(10), t, d.hb.돐()));
        돎.DriverEvaluation.덷();
        var context = new 돎.DriverEvaluation();
        var rest = new 돖.EvaluationRest(t.AddHours(10), t.AddHours(21));
        Assert.Null(rest.덷(context, data));

        context.뎜().Add(new 돛.PlaceEntry { cna = t.AddHours(-10), cnc = "CZ" });
        context.뎜().Add(new 돛.PlaceEntry { cna = t.AddHours(33), cnc = "SK" });
        context.뎜().Add(new 돛.PlaceEntry { cna = t.AddHours(35), cnc = "AT" });
        Assert.Equal("SK", rest.덷(context, data).cnc);
    }
}
