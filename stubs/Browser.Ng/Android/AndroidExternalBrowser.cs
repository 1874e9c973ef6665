// Replaces the Browser.Ng library's Android external browser: there is no browser here, so the given notice is shown on the console.
using System;

namespace Browser.Ng.Android
{
    /// <summary>
    /// No system browser exists on this machine, so OpenUri shows the "no browser" notice the
    /// game supplied (on the standard error output) together with the URL.
    /// </summary>
    public class AndroidExternalBrowser : IExternalBrowser
    {
        private readonly object _context;
        private readonly string _noBrowserMessage;

        public AndroidExternalBrowser(object context, string noBrowserMessage)
        {
            _context = context;
            _noBrowserMessage = noBrowserMessage;
        }

        public void OpenUri(string uri)
        {
            Console.Error.WriteLine($"{_noBrowserMessage} ({uri})");
        }
    }
}
