using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.HeartsOrSpades.Common.Models
{
    /// <summary>
    /// Contains parameters specifying how to show HeartsOrSpades and what to show.
    /// </summary>
    public class HosInfoModel
    {
        /// <summary>
        /// Current HeartsOrSpades feature name.
        /// </summary>
        [NotNull]
        public readonly string FeatureName;

        /// <summary>
        /// Indicates if the specified feature is showing visually or is hidden.
        /// </summary>
        public readonly bool IsHiddenMode;

        /// <summary>
        /// How long player is on the pre-round screen of HeartsOrSpades.
        /// </summary>
        public readonly int PromoSeconds;

        /// <summary>
        /// promoSeconds is kept in seconds, as given.
        /// </summary>
        public HosInfoModel([NotNull]string featureName, bool isHiddenMode, int promoSeconds)
        {
            FeatureName = featureName;
            IsHiddenMode = isHiddenMode;
            PromoSeconds = promoSeconds;
        }
    }
}
