namespace lornerex.NorvaBex.Core.Tests;

internal static class NormEvaluation
{
    /// <summary>
    /// A driver's activities evaluated as the evaluation context runs it: the registry loaded, the
    /// driver assigned the norms given (from 2000, in that order), the activities added one after
    /// the other from Monday 2026-01-05 06:00, then prepared and evaluated; the findings.
    /// </summary>
    public static List<돛.Finding> Findings(string[] norms, params (double Minutes, string Code)[] activities)
    {
        돎.DriverEvaluation.덷();
        var context = new 돎.DriverEvaluation();
        for (int i = 0; i < norms.Length; i++)
            context.bzx.AddEntry(i + 1, new DateTime(2000, 1, 1), d.hb.뎚뎱(), norms[i], TimeZoneInfo.Local.Id);
        context.bzx.Rebuild(null);
        DateTime t = new DateTime(2026, 1, 5, 6, 0, 0);
        foreach (var (minutes, code) in activities)
        {
            context.덷(code, t, t.AddMinutes(minutes), false);
            t = t.AddMinutes(minutes);
        }
        context.덷(true);
        return context.돏().ToList();
    }
}
