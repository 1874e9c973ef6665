/*
 * A single read-only flag telling whether Blitzy Fortune is enabled.
 */
namespace BB.Features.BlitzyFortune.Common
{
    internal interface IBlitzyFortuneSettings
    {
        bool FeatureEnabled { get; }
    }
}
