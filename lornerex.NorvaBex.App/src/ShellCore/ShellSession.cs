using lornerex.App;
using lornerex.App.Server.Update.API;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App;

namespace ShellCore;

/// <summary>
/// The session state as the obfuscated screens read it: API, token, dashboard, limits and update
/// check come from <see cref="AppState"/>; the times at which each dashboard section last changed
/// are kept here (set by the shell's dashboard polling).
/// </summary>
internal static class ShellSession
{
	/// <summary>What is done with imported files (0 leaves them in place).</summary>
	internal static readonly bbSetting<int> ProcessedFilesMode = new("Norm:Shell_Mode", 0, "Norm:Shell_Mode:Description");

	private static DateTime statusTime = DateTime.MinValue;
	private static DateTime companyTime = DateTime.MinValue;
	private static DateTime messagesTime = DateTime.MinValue;
	private static DateTime driversTime = DateTime.MinValue;
	private static DateTime vehiclesTime = DateTime.MinValue;
	private static DateTime dashboardTime = DateTime.MinValue;
	private static string user = "";

	internal static CheckUpdate_Response UpdateCheck
	{
		get => AppState.UpdateCheck;
		set => AppState.UpdateCheck = value;
	}

	internal static bool IsUpdateAvailable() => AppState.IsUpdateAvailable;

	internal static string GetReleaseVersion() => AppState.ReleaseVersion;

	internal static API_WELMERIO_INTERFACE GetApi() => AppState.Api;

	internal static string GetAccessToken() => AppState.AccessToken;

	internal static DashBoard GetDashboard() => AppState.Dashboard;

	internal static WatchLimitsSettings GetWatchLimits() => AppState.WatchLimits;

	/// <summary>Keeps the limits just loaded or saved (the watch limits page).</summary>
	internal static void SetWatchLimits(WatchLimitsSettings c) => AppState.WatchLimits = c;

	internal static SessionRegulationCatalog GetRegulationCatalog() => AppState.Session;

	internal static DateTime GetStatusTime() => statusTime;

	internal static DateTime GetDashboardTime() => dashboardTime;

	internal static void SetStatusTime(DateTime t) => statusTime = t;

	internal static void SetCompanyTime(DateTime t) => companyTime = t;

	internal static void SetMessagesTime(DateTime t) => messagesTime = t;

	internal static void SetDriversTime(DateTime t) => driversTime = t;

	internal static void SetVehiclesTime(DateTime t) => vehiclesTime = t;

	internal static void SetDashboardTime(DateTime t)
	{
		dashboardTime = t;
		AppState.LastSyncUtc = t;
	}

	/// <summary>The user shown by the shell.</summary>
	internal static void SetUser(string c) => user = c ?? "";

	/// <summary>Marks the data as changed by the user (a vehicle archived or deleted).</summary>
	internal static void MarkChanged() => AppState.MarkChanged();

	/// <summary>Marks the settings as changed (a comment saved).</summary>
	internal static void MarkSettingsChanged() => AppState.MarkSettingsChanged();
}
