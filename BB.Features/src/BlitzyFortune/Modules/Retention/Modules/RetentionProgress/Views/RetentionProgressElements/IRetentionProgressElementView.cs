/*
 * The base for elements placed along the retention progress by a float Position. The position can
 * be set directly or animated through an interval action that takes an optional start position.
 */
using BB.Assets;
using Monosyne.Actions.Interval;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.RetentionProgressElements
{
    internal interface IRetentionProgressElementView : IContentView
    {
        float Position { get; set; }

        AbstractIntervalAction GetProgressAnimation(
            float position,
            int durationMs,
            float? startPosition = null);
    }
}
