using lornerex.App;

namespace lornerex.NorvaBex.App;

public enum ServerConnectionState
{
  Unknown,
  Connected,
  Offline
}

/// <summary>
/// The data server the login window waits for: an http address or a folder (the init database).
/// Kept in the settings; with none set, the login stays local.
/// </summary>
internal static class ServerConnection
{
  static readonly bbSetting<string> settingServerName = new( "tag3-server-name", "", "App" );
  static readonly bbSetting<string> settingServerAddress = new( "tag3-server-address", "", "App" );

  static readonly HttpClient http = new() { Timeout = TimeSpan.FromSeconds( 5 ) };

  static string serverName = "";
  static string serverAddress = "";
  static ServerConnectionState state = ServerConnectionState.Unknown;
  static int attempts;

  static Task loading = Task.CompletedTask;

  /// <summary>Loads the saved server (asynchronously: the caller is the UI thread); <see cref="CheckAsync"/> waits for it.</summary>
  internal static void Initialize()
  {
    state = ServerConnectionState.Unknown;
    loading = LoadAsync();
  }

  static async Task LoadAsync()
  {
    serverName = await settingServerName.GetValueAsync() ?? "";
    serverAddress = await settingServerAddress.GetValueAsync() ?? "";
  }

  internal static ServerConnectionState State() => state;

  internal static bool IsConnected() => state == ServerConnectionState.Connected;

  internal static int AttemptCount() => attempts;

  internal static string ServerName() => serverName;

  internal static string DisplayText() => string.IsNullOrWhiteSpace( serverName ) ? serverAddress : serverName;

  static bool IsHttp( string address ) => address.StartsWith( "http", StringComparison.OrdinalIgnoreCase );

  /// <summary>Reaches the server once; false when none is set or it does not answer.</summary>
  internal static async Task<bool> CheckAsync()
  {
    attempts++;
    await loading;

    if( string.IsNullOrWhiteSpace( serverAddress ) )
    {
      state = ServerConnectionState.Offline;
      return false;
    }

    try
    {
      bool ok;
      if( IsHttp( serverAddress ) )
      {
        using var response = await http.GetAsync( serverAddress );
        ok = response.IsSuccessStatusCode;
      }
      else
        ok = Directory.Exists( serverAddress );

      state = ok ? ServerConnectionState.Connected : ServerConnectionState.Offline;
      return ok;
    }
    catch( Exception ex )
    {
      bbApp.Progress.WriteWarning( $"Server {serverAddress}: {ex.Message}", ConsoleColor.Yellow );
      state = ServerConnectionState.Offline;
      return false;
    }
  }

  /// <summary>A folder server holds the init database (the core opens it in place of the local one).</summary>
  internal static bool HasInitDatabase() => IsConnected() && !IsHttp( serverAddress ) && Directory.Exists( serverAddress );

  internal static string InitDatabaseFolder() => serverAddress;

  internal static DateTime InitDatabaseDate() => Directory.GetLastWriteTimeUtc( serverAddress );

  internal static bool IsInitDatabaseExpired( int maxAgeDays ) => DateTime.UtcNow - InitDatabaseDate() > TimeSpan.FromDays( maxAgeDays );

  internal static void SetServer( string name, string address )
  {
    serverName = name ?? "";
    serverAddress = address ?? "";
    _ = settingServerName.SetValueAsync( serverName );
    _ = settingServerAddress.SetValueAsync( serverAddress );
  }

  /// <summary>A folder server must exist.</summary>
  internal static async Task SetServerAsync( string name, string folder )
  {
    if( !Directory.Exists( folder ) ) throw new DirectoryNotFoundException( folder );

    serverName = name ?? "";
    serverAddress = folder;
    await settingServerName.SetValueAsync( serverName );
    await settingServerAddress.SetValueAsync( serverAddress );
  }

  /// <summary>Forgets the last check; the next <see cref="CheckAsync"/> decides anew.</summary>
  internal static void Refresh()
  {
    state = ServerConnectionState.Unknown;
    _ = CheckAsync();
  }

  /// <summary>The login goes to the local database: no server is waited for.</summary>
  internal static void OpenLogin()
  {
    if( state == ServerConnectionState.Unknown ) state = ServerConnectionState.Offline;
  }

  /// <summary>Opens the settings of the server (its address) in the system's browser or file manager.</summary>
  internal static void OpenSettings()
  {
    if( string.IsNullOrWhiteSpace( serverAddress ) ) return;

    try
    {
      System.Diagnostics.Process.Start( new System.Diagnostics.ProcessStartInfo( serverAddress ) { UseShellExecute = true } );
    }
    catch( Exception ex )
    {
      bbApp.Progress.WriteWarning( $"Server {serverAddress}: {ex.Message}", ConsoleColor.Yellow );
    }
  }
}
