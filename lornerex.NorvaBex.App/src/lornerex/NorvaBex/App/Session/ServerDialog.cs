/*
 * Prompts for a server address prefilled with the saved one, derives a display name from it, saves
 * it and then checks the connection once; a cancelled prompt or a failed save ends before the
 * check.
 */
using lornerex.App.UI;

namespace lornerex.NorvaBex.App;

/// <summary>Asks for the data server: an http address or a folder. Null when cancelled.</summary>
internal static class ServerDialog
{
  internal static async Task<(string, string)?> ShowAsync()
  {
    string? address = await uiDialog_Input.Show( "Server", ServerConnection.InitDatabaseFolder() );
    if( string.IsNullOrWhiteSpace( address ) ) return null;

    address = address.Trim();
    // A non-file absolute URI is named by its host; anything else by its last path segment, for
    // example "D:\share\tag3\" gives "tag3".
    string name = Uri.TryCreate( address, UriKind.Absolute, out var uri ) && !uri.IsFile ? uri.Host : Path.GetFileName( address.TrimEnd( '/', '\\' ) );
    return (name, address);
  }
}

/// <summary>Sets the data server and checks it at once.</summary>
internal static class ServerSetupDialog
{
  internal static async Task ShowAsync()
  {
    var server = await ServerDialog.ShowAsync();
    if( server is not { } selected ) return;

    try
    {
      // Only folder addresses go through SetServerAsync, whose missing-folder exception lands in
      // the catch below.
      if( selected.Item2.StartsWith( "http", StringComparison.OrdinalIgnoreCase ) )
        ServerConnection.SetServer( selected.Item1, selected.Item2 );
      else
        await ServerConnection.SetServerAsync( selected.Item1, selected.Item2 );
    }
    catch( Exception ex )
    {
      await uiDialog_Error.Show( ex, null );
      return;
    }

    await ServerConnection.CheckAsync();
  }
}
