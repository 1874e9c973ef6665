using lornerex.App;
using lornerex.NorvaBex.API.Interface;
using ShellCore;

namespace lornerex.NorvaBex.App;

/// <summary>Values of the running program the panels read: the logged-in API, the data folder, the dashboard.</summary>
internal static class AppGlobals
{
  /// <summary>Time stamp format of file names (sortable, no separators a file system refuses).</summary>
  internal const string DATE_YMD_HMS_FILE = "yyyyMMdd_HHmmss";

  internal static API_WELMERIO_INTERFACE ApiWelmerioInterface => AppState.Api;

  internal static string DataPath => bbApp.AppInfo.DataPath;

  internal static DashBoard WelmerioDashBoard => AppState.Dashboard;
}
