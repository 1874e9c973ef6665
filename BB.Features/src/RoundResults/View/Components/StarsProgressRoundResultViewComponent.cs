/*
 * Wraps a stars progress view as a round-result component. Its content is the view's content, and
 * progress animations pass straight through. Milestone animations and durations are read from the
 * milestone the view returns for a given index. Disposing the component disposes the wrapped view,
 * then runs the base disposal.
 */
namespace BB.Features.RoundResults.View.Components
{
    using BB.Assets;
    using BB.Features.Stars.Views;
    using Monosyne.Scene.V3;

    public class StarsProgressRoundResultViewComponent : ContentViewBase, IStarsProgressRoundResultViewComponent
    {
        private readonly IStarsProgressView _starsProgressView;

        public StarsProgressRoundResultViewComponent(IStarsProgressView starsProgressView)
        {
            _starsProgressView = starsProgressView;
        }

        /// <summary>
        /// Read from the view on every access, not cached.
        /// </summary>
        public override ContainerNode Content => _starsProgressView.Content;

        public void ShowProgressElementAnimation(int progress) => _starsProgressView.ShowProgressElementAnimation(progress);

        public void ShowProgressElementParticlesAnimation(int progress) => _starsProgressView.ShowProgressElementParticlesAnimation(progress);

        public void ShowMilestoneParticlesAnimation(int progress, int milestone) => _starsProgressView.ShowMilestoneParticlesAnimation(progress, milestone);

        /// <summary>
        /// Durations let callers schedule later steps; this getter only reads and starts nothing.
        /// </summary>
        public float GetProgressElementAnimationDuration(int progress) => _starsProgressView.GetProgressElementAnimationDuration(progress);

        /// <summary>
        /// The component keeps no milestone state; each milestone call asks the view for that
        /// milestone again.
        /// </summary>
        public void ShowMilestoneLastWinAnimation(int milestone) => _starsProgressView.GetMilestone(milestone).ShowLastWinAnimation();

        public void ShowMilestoneMiddleWinAnimation(int milestone) => _starsProgressView.GetMilestone(milestone).ShowMiddleWinAnimation();

        public void ShowMilestoneUnlockWinAnimation(int milestone) => _starsProgressView.GetMilestone(milestone).ShowUnlockKeyAnimation();

        /// <summary>
        /// withSound is passed unchanged to the milestone's fireworks animation.
        /// </summary>
        public void ShowMilestoneFireworksAnimation(int milestone, bool withSound) => _starsProgressView.GetMilestone(milestone).ShowFireworksAnimation(withSound);

        public void ShowMilestoneFirstWinAnimation(int milestone) => _starsProgressView.GetMilestone(milestone).ShowFirstWinAnimation();

        public float GetMilestoneFireworksDuration(int milestone) => _starsProgressView.GetMilestone(milestone).FireworksAnimationDuration;

        public float GetMilestoneWinDuration(int milestone) => _starsProgressView.GetMilestone(milestone).WinAnimationDuration;

        public float GetMilestoneLastWinDuration(int milestone) => _starsProgressView.GetMilestone(milestone).LastWinAnimationDuration;

        protected override void OnDispose()
        {
            _starsProgressView.Dispose();
            base.OnDispose();
        }
    }
}
