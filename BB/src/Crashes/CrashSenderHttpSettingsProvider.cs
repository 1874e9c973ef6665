/*
 * Supplies HTTP settings whose only customization is a fixed 120-second request timeout; each call
 * returns a new settings object.
 */
using System;
using Core.Http;

namespace BB.Crashes
{
    internal sealed class CrashSenderHttpSettingsProvider : IHttpSettingsProvider
    {
        private static readonly TimeSpan HttpTimeout = TimeSpan.FromSeconds(120);

        public HttpSettings GetHttpSettings()
        {
            return new HttpSettings
            {
                HttpTimeout = HttpTimeout,
            };
        }
    }
}
