using lornerex.NorvaBex.API.Interface;

namespace ShellCore;

/// <summary>
/// The regulation in effect: of a driver's (or company's) regulation records, the one of a scope and
/// group that started last at or before a date; the catalog's default of a group; and the date a
/// regulation counts from when none is given (the records' own default).
/// </summary>
internal static class RegulationInEffect
{
	public static readonly DateTime DefaultTime = new DriverRegulation().Time;

	public static DriverRegulation Find(IEnumerable<DriverRegulation> c, DateTime g, RegulationScope i, RegulationGroup group, SessionRegulationCatalog catalog) =>
		c?.Where(r => r.RegulationScope == i && r.Time <= g && catalog.Find(r.RegulationName)?.Group == group).OrderByDescending(r => r.Time).FirstOrDefault();

	public static string DefaultName(RegulationGroup c) => AppState.Session.DefaultFor(c)?.Name ?? "";
}
