/*
 * Provides the static Initialize entry point that AndroidEarlyInitializer calls during early
 * startup.
 */
using System.Net.Http;
using Android.OS;
using Android.Webkit;
using XLog;

namespace BB.XA
{
    public static class AndroidWebView
    {
        public static void Initialize()
        {
        }
    }
}
