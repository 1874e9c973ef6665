using lornerex.App.Localization;
using lornerex.App.UI;

namespace ShellPages;

// Pages the shell names and opens (쮽, 쮊 from its unattached menu handlers; 쯟 by 쮗, 쮃 by 쯞,
// 쮈 by 쮣, 쯉 by 쯏) with no member called on them and nothing in the code telling what they
// show: each is a page with its title only.

internal class 쮽 : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	public 쮽(string c = null, uiStyle g = null) : base(c, g) { }
	protected override void ApplyLanguage() => base.SetTitle(title.GetText());
}

internal class 쮊 : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	public 쮊(string c = null, uiStyle g = null) : base(c, g) { }
	protected override void ApplyLanguage() => base.SetTitle(title.GetText());
}

internal class 쯟 : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	public 쯟(string c = null, uiStyle g = null) : base(c, g) { }
	protected override void ApplyLanguage() => base.SetTitle(title.GetText());
}

internal class 쮃 : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	public 쮃(string c = null, uiStyle g = null) : base(c, g) { }
	protected override void ApplyLanguage() => base.SetTitle(title.GetText());
}

internal class 쮈 : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	public 쮈(string c = null, uiStyle g = null) : base(c, g) { }
	protected override void ApplyLanguage() => base.SetTitle(title.GetText());
}

internal class 쯉 : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	public 쯉(string c = null, uiStyle g = null) : base(c, g) { }
	protected override void ApplyLanguage() => base.SetTitle(title.GetText());
}
