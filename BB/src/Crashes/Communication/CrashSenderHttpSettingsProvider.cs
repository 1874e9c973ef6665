using System;
using Core.Http;

namespace BB.Crashes.Communication
{
    public sealed class CrashSenderHttpSettingsProvider : IHttpSettingsProvider
    {
        private static readonly TimeSpan HttpTimeout = TimeSpan.FromSeconds(120);

        public HttpSettings GetHttpSettings()
        {
            // The 120-second timeout applies only to crash sending.
            return new HttpSettings
            {
                // Crash sending is often started on disconnected app launch. 
                // Timeout here is longer than other server requests to allow connection to initilize.
                HttpTimeout = HttpTimeout
            };
        }
    }
}
