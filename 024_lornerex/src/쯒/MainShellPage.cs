using lornerex.App;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace 쯒;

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
		bbApp.Loc.Changed += 쯚;
		쯚();
	}

	/// <summary>The shell that shows the page.</summary>
	public MainShell 쮜() => shell;

	/// <summary>Called by the shell when it shows the page.</summary>
	public void 쯚(MainShell c) => shell = c;

	/// <summary>The page's title.</summary>
	public string 쯪() => title;

	/// <summary>Sets the title; the shell shows it while the page is current.</summary>
	public void 쯒(string c)
	{
		title = c ?? "";
		shell?.쯒(this);
	}

	/// <summary>Prepares the page before it is shown again.</summary>
	public virtual void 쯒()
	{
	}

	/// <summary>The page is left for another.</summary>
	public virtual void 쮉()
	{
	}

	/// <summary>Adds the page's buttons to the shell's action panel.</summary>
	public virtual void 쯒(uiObject c)
	{
	}

	/// <summary>The language changed: texts are set again.</summary>
	protected virtual void 쯚()
	{
	}

	/// <summary>The dashboard the shell keeps loaded.</summary>
	public DashBoard 쮹() => AppState.Dashboard;

	public API_WELMERIO_INTERFACE 쯛() => AppState.Api;

	public string 찀() => AppState.AccessToken;
}
