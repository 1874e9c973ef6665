namespace lornerex.NorvaBex.Core.Reports;

/// <summary>
/// IDs of the core's reports: each report's type name, the ID the report factory registers it
/// under.
/// </summary>
internal static class rep
{
    public const string rep_UnknownTime_00 = nameof(rep_UnknownTime_00);
    public const string rep_DrivingWithoutCard_00 = nameof(rep_DrivingWithoutCard_00);
}
