/*
 * Immutable value holder describing one progress animation: the start and end progress, the start
 * and end point totals, and its timing, all set once in the constructor.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    internal class ChefTierMapProgressAnimationModel
    {
        public readonly float StartProgress;
        public readonly float EndProgress;
        public readonly int StartPoints;
        public readonly int EndPoints;
        /// <summary>
        /// Both timing values are in milliseconds, and PostAnimationDelayMs is 0 unless the
        /// constructor's last argument is given.
        /// </summary>
        public readonly int AnimationDurationMs;
        public readonly int PostAnimationDelayMs;

        public ChefTierMapProgressAnimationModel(float startProgress, float endProgress, int startPoints, int endPoints, int animationDurationMs, int postAnimationDelayMs = 0)
        {
            StartProgress = startProgress;
            EndProgress = endProgress;
            StartPoints = startPoints;
            EndPoints = endPoints;
            AnimationDurationMs = animationDurationMs;
            PostAnimationDelayMs = postAnimationDelayMs;
        }
    }
}
