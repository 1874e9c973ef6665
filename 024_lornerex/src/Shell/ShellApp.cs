using lornerex.App.Server.Update.API;
using lornerex.App.UI;
using lornerex.NorvaBex.App;
using 쯒;

namespace Shell
{
	/// <summary>The session state the "Shell" pages read, over the main shell's (<see cref="쯣"/>).</summary>
	internal static class ShellApp
	{
		public static DateTime Get_DashBoardTime() => 쯣.쮮();

		public static bool IsUpdate_Exist() => 쯣.zb();

		public static CheckUpdate_Response LoadedUpdateInfo => 쯣.b_;

		/// <summary>The day limits (the watch limits, their defaults while none are loaded).</summary>
		public static WatchLimitsSettings Get_Settings() => 쯣.쮜() ?? new WatchLimitsSettings();
	}

	/// <summary>The update of the "Shell" pages, over <see cref="UpdateManager"/>.</summary>
	internal static class ShellUpdate
	{
		public static string FileSizeToText(long c) => UpdateManager.FormatMegabytes(c);

		public static void Popup_UpdateInfo(uiObject c) => _ = UpdateManager.InstallUpdateAsync(c);
	}
}
