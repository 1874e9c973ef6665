/*
 * Holds shared format strings and millisecond timings for round-result animations. The XP template
 * prints both numbers with group separators, e.g. 1,250/2,000 in an English culture.
 */
namespace BB.Features.RoundResults
{
    public class RoundResultComponentsConstants
    {
        public const string ProgressBarXpTextTemplate = "{0:n0}/{1:n0}";
        public const string PrizeTextTemplate = "{0}%";

        public const int TweenDurationTimeCoef = 500;
        public const int MaxTweenDurationTimeMs = 1000;
        public const int VipToBasicProgressTransitionDurationMs = 700;
        public const int OneLevelXpAnimationDurationMs = 1000;
    }
}
