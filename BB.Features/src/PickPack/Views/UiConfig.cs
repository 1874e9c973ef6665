/*
 * Holds tuning values for the pick-pack views; Default supplies the built-in timings, the
 * fast-forward factor, stage height and album scaling coefficients.
 */
using Ioc;

namespace BB.Features.PickPack.Views
{
    public class UiConfig
    {
        /// <summary>
        /// Default is one shared instance with public writable fields, so any change made through
        /// it is seen by every other reader of Default.
        /// </summary>
        public static readonly UiConfig Default = new UiConfig 
        {
            FastForwardModifier = 1.5f,
            RarityConvertDelayMs = 150,
            RarityFlyDelayMs = 400,
            UpdateDuplicateProgressBarDurationMs = 500,
            StageHeights = 2f,
            DelayBeforeAlbumScrollingMs = 400,
            CompleteAlbumScrollDurationMs = 600,
            CompleteAlbumAnimationDurationMs = 1300,
            AlbumScaling = new AlbumScalingConfig
            {
                YOffsetCoefficient = 6.11f,
                XOffsetCoefficient = 0.6f,
                ScaleCoeffs = new[] { 0.94f, 0.97f, 0.943f, 0.955f }
            },
            InfoTooltipDuration = 3000
        };
        
        /// <summary>
        /// Each field here is a plain public value with no validation, so a negative or zero delay
        /// or duration passes through unchanged to whatever reads it.
        /// </summary>
        public int RarityConvertDelayMs;

        public int RarityFlyDelayMs;

        public int UpdateDuplicateProgressBarDurationMs;

        public float StageHeights;

        public int DelayBeforeAlbumScrollingMs;

        public int CompleteAlbumScrollDurationMs;

        public int CompleteAlbumAnimationDurationMs;

        public AlbumScalingConfig AlbumScaling;

        public float FastForwardModifier;

        public int InfoTooltipDuration;
    }
}
