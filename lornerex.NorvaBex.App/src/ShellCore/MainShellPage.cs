using lornerex.App;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace ShellCore;

/// <summary>
/// Page base of the main shell (<see cref="MainShell"/>): the page's title, its action buttons, the
/// steps the shell calls on navigation, and the session's API and token.
/// </summary>
internal class MainShellPage : uiObject
{
	private MainShell shell;
	private string title = "";

	public MainShellPage(string c = null, uiStyle g = null) : base(c, g)
	{
		// A page fills the shell's content panel and scrolls vertically (a page that lays out a
		// stretched child, as the log page, turns the scrolling off).
		Setup.Layout_Margin_Stretch().ScrollingV(true);
	}

	public override void Initialize()
	{
		base.Initialize();
		bbApp.Loc.Changed += ApplyLanguage;
		ApplyLanguage();
	}

	/// <summary>The shell that shows the page.</summary>
	public MainShell GetShell() => shell;

	/// <summary>Called by the shell when it shows the page.</summary>
	public void SetShell(MainShell c) => shell = c;

	/// <summary>The page's title.</summary>
	public string GetTitle() => title;

	/// <summary>Sets the title; the shell shows it while the page is current.</summary>
	public void SetTitle(string c)
	{
		title = c ?? "";
		shell?.UpdateTitle(this);
	}

	/// <summary>Prepares the page before it is shown again.</summary>
	public virtual void PrepareToShow()
	{
	}

	/// <summary>The page is left for another.</summary>
	public virtual void OnLeave()
	{
	}

	/// <summary>Adds the page's buttons to the shell's action panel.</summary>
	public virtual void AddActionButtons(uiObject c)
	{
	}

	/// <summary>The language changed: texts are set again.</summary>
	protected virtual void ApplyLanguage()
	{
	}

	/// <summary>The dashboard the shell keeps loaded.</summary>
	public DashBoard GetDashboard() => AppState.Dashboard;

	public API_WELMERIO_INTERFACE GetApi() => AppState.Api;

	public string GetAccessToken() => AppState.AccessToken;
}
