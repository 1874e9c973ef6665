// Replaces the Browser.Ng library's Android platform services: with no device here, dialogs are plain stand-ins that keep their state.
using System;
using Browser.Ng.Dialogs;

namespace Browser.Ng.Android
{
    /// <summary>
    /// Creates stand-in dialogs (see <see cref="BrowserDialog"/>). The Android context is kept
    /// only as the owner the dialogs belong to.
    /// </summary>
    public class AndroidBrowserPlatformService : IBrowserPlatformServices
    {
        private readonly object _context;

        public AndroidBrowserPlatformService(object context)
        {
            _context = context;
        }

        public IBrowserDialog CreateBrowserDialog(string url, TimeSpan timeout, DialogMessages messages)
        {
            return new BrowserDialog(url, timeout, messages);
        }
    }
}
