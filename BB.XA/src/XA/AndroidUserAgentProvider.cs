/*
 * Supplies the platform user agent by asking WebSettings for the default web view user agent,
 * running the lookup on a thread-pool thread via Task.Run.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Webkit;
using BB.Environment;
using Monosyne.Platform;
using XLog;

namespace BB.XA
{
    public class AndroidUserAgentProvider : UserAgentProvider
    {
        private readonly Context _context;

        public AndroidUserAgentProvider(Context context, IPlatform platform) : base(platform)
        {
            _context = context;
        }

        protected override Task<string> GetUserAgentInternalAsync()
        {
            return Task.Run(() => WebSettings.GetDefaultUserAgent(_context));
        }
    }
}
