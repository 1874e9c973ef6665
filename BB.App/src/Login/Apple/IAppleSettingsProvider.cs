/*
 * Read-only Apple sign-in settings: two URLs, a retry message and an HTTP timeout.
 */
using System;

namespace BB.App.Login.Apple
{
    internal interface IAppleSettingsProvider
    {
        string RedirectUrl { get; }

        string CompleteUrl { get; }

        string RetryMessage { get; }

        TimeSpan HttpTimeout { get; }
    }
}
