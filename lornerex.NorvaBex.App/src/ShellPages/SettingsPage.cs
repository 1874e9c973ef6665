using lornerex.App.Localization;
using lornerex.App.UI;

namespace ShellPages;

/// <summary>
/// The settings page of the shell's menu: the ways on to the watch limits (shell: ShowWatchLimits), the
/// program's log (ShowLog) and the version and update page (ShowVersionPage).
/// </summary>
internal class SettingsPage : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	private readonly uiObject panel;

	public SettingsPage(string c = null, uiStyle g = null) : base(c, g)
	{
		Setup.ScrollingV(true);
		panel = global::쯒.쯨.AddPanel(this);
	}

	protected override void ApplyLanguage()
	{
		base.SetTitle(title.GetText());
		if (panel == null)
			return;
		panel.Clear();
		global::쯒.쯨.쯒(panel, new WatchLimitsPage().GetTitle(), _ => GetShell()?.ShowWatchLimits(), false);
		global::쯒.쯨.쯒(panel, new lornerex.NorvaBex.App.LogView().GetTitle(), _ => GetShell()?.ShowLog(), false);
		global::쯒.쯨.쯒(panel, new VersionPage().GetTitle(), _ => GetShell()?.ShowVersionPage(), false);
	}
}
