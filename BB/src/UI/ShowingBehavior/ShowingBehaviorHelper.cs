/*
 * Holds the default values and preset settings for showing behaviors. The presets are built once
 * from the constants and shared as static readonly instances, so every user gets the same objects.
 */
using BB.UI.ShowingBehavior.Settings;
using Monosyne;
using Monosyne.Utils.Tweeners;

namespace BB.UI.ShowingBehavior
{
    public static class ShowingBehaviorHelper
    {
        public const float DefaultShowDuration = 500f;
        public const float DefaultHideDuration = 200f;
        public const float DefaultFadeShowDuration = 200f;
        public const float DefaultFadeTo = 0.8f;
        public const float DefaultFadeFrom = 0f;
        public const float DefaultMinScale = 0.8f;
        public const float DefaultMaxScale = 1f;
        /// <summary>
        /// Together these give an aspect range of about 1.333 to 1.5, which is paired with the 0.8
        /// to 1 scale range in the scalable preset.
        /// </summary>
        public const float DefaultMinAspectRatio = 4f / 3f;
        public const float DefaultMaxAspectRatio = 3f / 2f;
        public const float DefaultScaleFrom = 0.6f;
        public const float DefaultScaleTo = 1f;
        public const int DefaultSnapshotBlurRadius = 10;

        public static readonly Vector2D DefaultMoveFrom = Vector2D.Zero;
        public static readonly Vector2D DefaultMoveTo = Vector2D.One;

        public static readonly FadeSettings DefaultFadeSettings = new FadeSettings(DefaultFadeTo);
        public static readonly SnapshotSettings DefaultSnapshotSettings = new SnapshotSettings(
            DefaultSnapshotBlurRadius);

        public static readonly FadeAnimationSettings DefaultFadeInSettings = new FadeAnimationSettings(
            DefaultFadeShowDuration,
            DefaultFadeFrom,
            DefaultFadeTo);

        /// <summary>
        /// All-zero fade animation: zero duration, with start and end both 0.
        /// </summary>
        public static readonly FadeAnimationSettings InvisibleFadeInSettings = new FadeAnimationSettings(0, 0, 0);

        /// <summary>
        /// Mirrors the fade-in default: the same duration, going from 0.8 back to 0.
        /// </summary>
        public static readonly FadeAnimationSettings DefaultFadeOutSettings = new FadeAnimationSettings(
            DefaultFadeShowDuration,
            DefaultFadeTo,
            DefaultFadeFrom);

        public static readonly ScalableSettings DefaultScalableSettings = new ScalableSettings(DefaultMinScale,
            DefaultMaxScale,
            DefaultMinAspectRatio,
            DefaultMaxAspectRatio);

        /// <summary>
        /// Grows from 0.6 to 1 with an elastic ease-out of parameter 0.8. The scale-out preset runs
        /// the same range backwards with an elastic ease-in over the same duration.
        /// </summary>
        public static readonly ScaleSettings DefaultScaleInSettings = new ScaleSettings(
            DefaultShowDuration,
            DefaultScaleFrom,
            DefaultScaleTo,
            t => Elastic.EaseOutOnUnitInterval(t, 0.8f));

        public static readonly ScaleSettings DefaultScaleOutSettings = new ScaleSettings(
            DefaultShowDuration,
            DefaultScaleTo,
            DefaultScaleFrom,
            t => Elastic.EaseInOnUnitInterval(t, 0.8f));

        public static readonly MoveSettings DefaultMoveInSettings = new MoveSettings(
            DefaultShowDuration,
            DefaultMoveFrom,
            DefaultMoveTo);

        /// <summary>
        /// Uses the shorter hide duration, 200 against 500, and reverses the move range from One to
        /// Zero.
        /// </summary>
        public static readonly MoveSettings DefaultMoveOutSettings = new MoveSettings(
            DefaultHideDuration,
            DefaultMoveTo,
            DefaultMoveFrom);

        /// <summary>
        /// Used by the builder when the child cannot be cancelled; its action is empty.
        /// </summary>
        public static readonly CancelOnTapOutsideSettings DefaultCancelOnTapOutsideSettings =
            new CancelOnTapOutsideSettings(() => { });
    }
}
