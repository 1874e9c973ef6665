using lornerex.App.Localization;
using lornerex.App.UI;

namespace ShellPages;

/// <summary>
/// The settings page of the shell's menu: the ways on to the watch limits (shell: 쮄), the
/// program's log (쯫) and the version and update page (쯰).
/// </summary>
internal class SettingsPage : global::쯒.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	private readonly uiObject panel;

	public SettingsPage(string c = null, uiStyle g = null) : base(c, g)
	{
		Setup.ScrollingV(true);
		panel = global::쯒.쯨.쯒(this);
	}

	protected override void 쯚()
	{
		base.쯒(title.GetText());
		if (panel == null)
			return;
		panel.Clear();
		global::쯒.쯨.쯒(panel, new WatchLimitsPage().쯪(), _ => 쮜()?.쮄(), false);
		global::쯒.쯨.쯒(panel, new lornerex.NorvaBex.App.LogView().쯪(), _ => 쮜()?.쯫(), false);
		global::쯒.쯨.쯒(panel, new VersionPage().쯪(), _ => 쮜()?.쯰(), false);
	}
}
