using lornerex.App;
using lornerex.NorvaBex.API.Interface;
using ShellCore;

namespace lornerex.NorvaBex.App;

/// <summary>
/// The logged-in session: the API the login created, its token and user. Handed on to the state
/// the screens read (<see cref="AppState"/>, <see cref="UserApi"/>).
/// </summary>
internal static class Session
{
  /// <summary>Set to clear the local data cache at the next start (winLogin asks first).</summary>
  internal static readonly bbSetting<bool> ClearDataRequested = new( "tag3-clear-data", false, "App" );

  static string user = "";
  static CompanyUser? currentUser;
  static readonly SessionModules modules = new();

  internal static string User => user;
  internal static CompanyUser? CurrentUser => currentUser;

  /// <summary>The folder of the local database (DataPath/tag3), created when missing.</summary>
  internal static string UseLocalApi()
  {
    string folder = Path.Combine( bbApp.AppInfo.DataPath, "tag3" );
    Directory.CreateDirectory( folder );
    return folder;
  }

  internal static bool IsOnline() => ServerConnection.IsConnected();

  internal static void SetInterface( API_WELMERIO_INTERFACE api )
  {
    AppState.Api = api;
    UserApi.Set( api, AppState.AccessToken );
  }

  internal static void SetToken( string token )
  {
    AppState.AccessToken = token;
    UserApi.Set( AppState.Api, token );
  }

  internal static void SetUser( string name )
  {
    user = name;
    AppState.SessionInfo = name;
  }

  internal static async Task LoadUserAsync()
  {
    var response = await AppState.Api.UserLoad( new API_UserLoad_Request { Token = AppState.AccessToken } );
    currentUser = response.User;
  }

  /// <summary>Loads what the screens share: the watch limits, the backup folder and the regulation catalog.</summary>
  internal static async Task LoadAsync()
  {
    await AppState.LoadWatchLimitsAsync();
    await AppState.UpdateBackupFolderAsync();
    await AppState.Session.LoadAsync( AppState.Api, AppState.AccessToken );
  }

  internal static SessionModules Modules() => modules;
}

/// <summary>The areas started after the login: the first dashboard load.</summary>
internal class SessionModules
{
  internal async Task InitAsync()
  {
    var response = await AppState.Api.DashBoardLoad( new API_DashBoardLoad_Request { Token = AppState.AccessToken } );
    if( response.Dashboard != null ) AppState.Dashboard = response.Dashboard;
    AppState.MarkChanged();
  }
}
