using lornerex.App;
using lornerex.App.UI;
using ShellCore;

namespace lornerex.NorvaBex.App;

/// <summary>The version shown on the login window and the update behind it (<see cref="UpdateManager"/>).</summary>
internal static class AppVersion
{
  /// <summary>Asks the update server; a failure is only logged (the server may be unreachable).</summary>
  internal static Task RefreshAsync() => UpdateManager.CheckForUpdatesAsync();

  internal static string Caption() => UpdateManager.GetVersionText();

  /// <summary>Offers an available update; without one, shows the version.</summary>
  internal static async Task ShowAsync( uiObject caller )
  {
    if( ShellSession.IsUpdateAvailable() )
      await UpdateManager.InstallUpdateAsync( caller );
    else
      await uiDialog_Message.Show( caller, Caption(), bbApp.AppInfo.Name );
  }
}
