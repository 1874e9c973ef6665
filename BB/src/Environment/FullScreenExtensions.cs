/*
 * Turns full-screen mode off for a scoped operation and returns an IDisposable that restores the
 * state it found.
 */
using Monosyne.Utils;
using System;

namespace BB.Environment
{
    public static class FullScreenExtensions
    {
        public static IDisposable ExitFullscreenModeIfEnabled(this IFullScreen fullScreen)
        {
            var wasEnabled = false;

            if (fullScreen.IsAvailable && fullScreen.IsEnabled)
            {
                wasEnabled = true;
                fullScreen.IsEnabled = false;
            }

            // Disposing writes back the recorded state. If full screen was off at the start, it
            // sets IsEnabled to false, and it does nothing if full screen is no longer available.
            return new DisposableSource(() =>
            {
                if (fullScreen.IsAvailable)
                {
                    fullScreen.IsEnabled = wasEnabled;
                }
            });
        }
    }
}
