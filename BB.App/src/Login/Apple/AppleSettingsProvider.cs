/*
 * Reads the Apple sign-in settings from dynamic config once, in the constructor, so this instance
 * keeps those values.
 */
using System;

using DynamicConfig;

namespace BB.App.Login.Apple
{
    internal class AppleSettingsProvider : IAppleSettingsProvider
    {
        public AppleSettingsProvider(IDynamicConfig dynamicConfig)
        {
            RedirectUrl = dynamicConfig.Get<string>("apple_sign_in:redirect_url");
            CompleteUrl = dynamicConfig.Get<string>("apple_sign_in:complete_url");
            // Each <br> becomes a platform newline, so "Try again<br>later" shows on two lines.
            RetryMessage = dynamicConfig.Get<string>("apple_sign_in:retry_message").Replace("<br>", System.Environment.NewLine);
            // The timeout is configured in whole seconds, so 30 gives a 30-second TimeSpan.
            HttpTimeout = TimeSpan.FromSeconds(dynamicConfig.Get<int>("http:timeout"));
        }

        public string RedirectUrl { get; }
        public string CompleteUrl { get; }
        public string RetryMessage { get; }
        public TimeSpan HttpTimeout { get; }
    }
}
