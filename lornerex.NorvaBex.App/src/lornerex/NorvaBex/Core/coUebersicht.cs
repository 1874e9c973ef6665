using lornerex.App.UI;

namespace lornerex.NorvaBex.Core;

/// <summary>
/// The overview the login opens: the main shell <see cref="ShellCore.MainShell"/> (which starts on its home
/// page), told which user logged in.
/// </summary>
internal class coUebersicht : ShellCore.MainShell
{
	public coUebersicht(string c = null, uiStyle g = null) : base(c, g)
	{
	}

	/// <summary>Called by the login window with the user that logged in.</summary>
	public void winLogin_FormLogin(string user) => SetUser(user);
}
