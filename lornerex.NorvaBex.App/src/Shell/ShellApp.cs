using lornerex.App.Server.Update.API;
using lornerex.App.UI;
using lornerex.NorvaBex.App;
using ShellCore;

namespace Shell
{
	/// <summary>The session state the "Shell" pages read, over the main shell's (<see cref="ShellSession"/>).</summary>
	internal static class ShellApp
	{
		public static DateTime Get_DashBoardTime() => ShellSession.GetDashboardTime();

		public static bool IsUpdate_Exist() => ShellSession.IsUpdateAvailable();

		public static CheckUpdate_Response LoadedUpdateInfo => ShellSession.UpdateCheck;

		/// <summary>The day limits (the watch limits, their defaults while none are loaded).</summary>
		public static WatchLimitsSettings Get_Settings() => ShellSession.GetWatchLimits() ?? new WatchLimitsSettings();
	}

	/// <summary>The update of the "Shell" pages, over <see cref="UpdateManager"/>.</summary>
	internal static class ShellUpdate
	{
		public static string FileSizeToText(long c) => UpdateManager.FormatMegabytes(c);

		public static void Popup_UpdateInfo(uiObject c) => _ = UpdateManager.InstallUpdateAsync(c);
	}
}
