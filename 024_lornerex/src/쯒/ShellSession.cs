using lornerex.App;
using lornerex.App.Server.Update.API;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App;

namespace 쯒;

/// <summary>
/// The session state as the obfuscated screens read it: API, token, dashboard, limits and update
/// check come from <see cref="AppState"/>; the times at which each dashboard section last changed
/// are kept here (set by the shell's dashboard polling).
/// </summary>
internal static class ShellSession
{
	/// <summary>What is done with imported files (0 leaves them in place).</summary>
	internal static readonly bbSetting<int> ym = new("Norm:Shell_Mode", 0, "Norm:Shell_Mode:Description");

	private static DateTime statusTime = DateTime.MinValue;
	private static DateTime companyTime = DateTime.MinValue;
	private static DateTime messagesTime = DateTime.MinValue;
	private static DateTime driversTime = DateTime.MinValue;
	private static DateTime vehiclesTime = DateTime.MinValue;
	private static DateTime dashboardTime = DateTime.MinValue;
	private static string user = "";

	internal static CheckUpdate_Response b_
	{
		get => AppState.UpdateCheck;
		set => AppState.UpdateCheck = value;
	}

	internal static bool zb() => AppState.IsUpdateAvailable;

	internal static string 쯦() => AppState.ReleaseVersion;

	internal static API_WELMERIO_INTERFACE 찀() => AppState.Api;

	internal static string 쮹() => AppState.AccessToken;

	internal static DashBoard 쮲() => AppState.Dashboard;

	internal static WatchLimitsSettings 쮜() => AppState.WatchLimits;

	/// <summary>Keeps the limits just loaded or saved (the watch limits page).</summary>
	internal static void 쯒(WatchLimitsSettings c) => AppState.WatchLimits = c;

	internal static SessionRegulationCatalog 쯬() => AppState.Session;

	internal static DateTime 쮝() => statusTime;

	internal static DateTime 쮮() => dashboardTime;

	internal static void 쯚(DateTime t) => statusTime = t;

	internal static void 쮉(DateTime t) => companyTime = t;

	internal static void 쯛(DateTime t) => messagesTime = t;

	internal static void 쯪(DateTime t) => driversTime = t;

	internal static void 쮜(DateTime t) => vehiclesTime = t;

	internal static void 쯒(DateTime t)
	{
		dashboardTime = t;
		AppState.LastSyncUtc = t;
	}

	/// <summary>The user shown by the shell.</summary>
	internal static void 쯪(string c) => user = c ?? "";

	/// <summary>Marks the data as changed by the user (a vehicle archived or deleted).</summary>
	internal static void 쯼() => AppState.MarkChanged();

	/// <summary>Marks the settings as changed (a comment saved).</summary>
	internal static void 쮫() => AppState.MarkSettingsChanged();
}
