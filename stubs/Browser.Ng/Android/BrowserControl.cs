// Replaces the Browser.Ng library's Android browser view: a stand-in that loads no page: with no network, each navigation fails.
using System;
using Browser.Ng.Dialogs;

namespace Browser.Ng.Android
{
    /// <summary>
    /// NavigateTo asks the UrlNavigating handlers first; unless one handles it, the URL becomes
    /// the current one and UrlNavigationFailed is raised, as no page can load here.
    /// </summary>
    internal sealed class BrowserControl : IBrowserControl
    {
        public event Action<string> UrlNavigated;

        public event Action<NavigatingEventArgs> UrlNavigating;

        public event Action UrlNavigationFailed;

        public string Url { get; private set; }

        public void NavigateTo(string url)
        {
            var args = new NavigatingEventArgs(url);
            UrlNavigating?.Invoke(args);
            if (args.Handled) {
                return;
            }

            Url = url;
            UrlNavigationFailed?.Invoke();
        }
    }
}
