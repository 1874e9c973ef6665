// Replaces the Browser.Ng library's platform services interface (stand-in written from the game's callers).
using System;
using Browser.Ng.Dialogs;

namespace Browser.Ng
{
    /// <summary>
    /// Creates in-app browser dialogs that open the given URL when shown.
    /// </summary>
    public interface IBrowserPlatformServices
    {
        IBrowserDialog CreateBrowserDialog(string url, TimeSpan timeout, DialogMessages messages);
    }
}
