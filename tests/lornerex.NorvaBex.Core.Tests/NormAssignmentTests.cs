using Xunit;

namespace lornerex.NorvaBex.Core.Tests;

public class NormAssignmentTests
{
    /// <summary>
    /// A driver's group of norms: EU 561 from 2000 and the SK 462 MHD norm from Monday 12:00 as
    /// primary assignments, another norm of the group as the secondary one. Two periods of the
    /// kind eh.돎 (Monday 08:00-10:00 and Tuesday 08:00-10:00) put the secondary norm over
    /// themselves; after each, the primary norm in force at its end resumes: EU 561 on Monday,
    /// the SK norm on Tuesday.
    /// </summary>
    [Fact]
    public void AfterTheSecondOverlaidPeriod_ThePrimaryNormInForceResumes()
    {
        돎.DriverEvaluation.덷();
        var registry = new 돛.NormAssignments();
        DateTime monday = new DateTime(2026, 1, 5);
        registry.AddEntry(1, new DateTime(2000, 1, 1), d.hb.뎚뎱(), d.hb.뎚뎗(), TimeZoneInfo.Local.Id);
        registry.AddEntry(2, monday.AddHours(12), d.hb.뎚뎱(), d.hb.돒뎲(), TimeZoneInfo.Local.Id);
        registry.AddEntry(3, new DateTime(2000, 1, 1), d.hb.뎚뎠(), d.hb.돔돪(), TimeZoneInfo.Local.Id);
        registry.Rebuild(new[]
        {
            new 돛.ReportedPeriod(monday.AddHours(8), monday.AddHours(10), 돛.ReportedPeriod.eh.돎, string.Empty, string.Empty),
            new 돛.ReportedPeriod(monday.AddHours(32), monday.AddHours(34), 돛.ReportedPeriod.eh.돎, string.Empty, string.Empty),
        });
        string group = 돎.EvaluationTypeRegistry.돛(d.hb.돒뎲()).뎜().덷();

        Assert.True(registry.HasTargetKey(group, d.hb.돔돪(), monday.AddHours(9)));
        Assert.True(registry.HasTargetKey(group, d.hb.뎚뎗(), monday.AddHours(11)));
        Assert.True(registry.HasTargetKey(group, d.hb.돔돪(), monday.AddHours(33)));
        Assert.True(registry.HasTargetKey(group, d.hb.돒뎲(), monday.AddHours(35)));
    }
}
