using lornerex.App;
using lornerex.App.UI;
using 쯒;

namespace lornerex.NorvaBex.App;

/// <summary>The version shown on the login window, and the update check behind it.</summary>
internal static class AppVersion
{
  /// <summary>Asks the update server; a failure is only logged (the server may be unreachable).</summary>
  internal static async Task RefreshAsync()
  {
    try
    {
      AppState.UpdateCheck = await bbApp.Server.Updating.CheckAsync();
    }
    catch( Exception ex )
    {
      bbApp.Progress.WriteWarning( "Update: " + ex.Message, ConsoleColor.Yellow );
    }
  }

  static string Current() => AppState.ReleaseVersion is { Length: > 0 } v ? v : bbApp.Version.Current.Version.ToString();

  internal static string Caption() => AppState.IsUpdateAvailable ? $"{Current()} → {AppState.UpdateCheck.Version}" : Current();

  internal static async Task ShowAsync( uiObject caller )
  {
    await uiDialog_Message.Show( caller, Caption(), bbApp.AppInfo.Name );
  }
}
