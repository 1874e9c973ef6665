/*
 * Standalone tutorial settings: a global Enabled flag plus a check for whether a given login mode
 * is supported.
 */
using BB.Features.Communication;

namespace BB.App.StandaloneRound.Infrastructure
{
    internal interface IStandaloneTutorialSettings
    {
        bool Enabled { get; }

        bool IsLoginModeSupported(LoginMode loginMode);
    }
}
