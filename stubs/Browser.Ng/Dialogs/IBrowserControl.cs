// Replaces the Browser.Ng library's browser control interface (stand-in written from the game's callers).
using System;

namespace Browser.Ng.Dialogs
{
    /// <summary>
    /// The page view of a dialog. UrlNavigating comes before a navigation (marking it handled
    /// stops it), then UrlNavigated with the new URL, or UrlNavigationFailed.
    /// </summary>
    public interface IBrowserControl
    {
        event Action<string> UrlNavigated;

        event Action<NavigatingEventArgs> UrlNavigating;

        event Action UrlNavigationFailed;

        string Url { get; }

        void NavigateTo(string url);
    }
}
