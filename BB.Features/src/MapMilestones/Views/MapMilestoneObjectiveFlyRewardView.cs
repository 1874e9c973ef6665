/*
 * Animates a reward icon flying out of an objective. WithReward scales the reward view to fill the
 * reward_icon_ph color correction node and centres that node. Callers then move the view with
 * SetPosition and step the reward_icon_fly_out node through phase1, phase2 and phase3. FlyDuration
 * is read once from the phase2 state, so a caller can time movement to that animation, and
 * sparkles can play alongside with an optional sound.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.MapMilestones.Views
{
    public class MapMilestoneObjectiveFlyRewardView : UiControl,
        IMapMilestoneObjectiveFlyRewardView
    {
        private readonly ControlNode _rewardIconFlyOut;
        private readonly ControlNode _rewardSparkles;
        private readonly ColorCorrectionNode _rewardIconPlaceholder;
        private readonly ControlNode _flyoutSound;

        private IContentView _rewardView;

        public MapMilestoneObjectiveFlyRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _rewardIconFlyOut = _rootNode.FindById<ControlNode>("reward_icon_fly_out");
            _rewardSparkles = _rewardIconFlyOut.FindById<ControlNode>("reward_sparkles");
            _rewardIconPlaceholder = _rewardIconFlyOut.FindById<ColorCorrectionNode>("reward_icon_ph");
            _flyoutSound = _rewardSparkles.FindById<ControlNode>("flyout_sfx");

            // Read at construction from the scene's state data, so it reflects the phase2 length
            // as loaded.
            FlyDuration = _rewardIconFlyOut.FindStateDuration("phase2");
        }

        public float FlyDuration { get; }

        public Task PlayPreFlyAnimationAsync() => _rewardIconFlyOut.ToStateAsync("phase1");

        public Task PlayFlyAnimationAsync() => _rewardIconFlyOut.ToStateAsync("phase2");

        public Task FadeAwayAsync() => _rewardIconFlyOut.ToStateAsync("phase3");

        public void SetPosition(Vector2D position) => Content.TransformModel.Position = position;

        public Task ShowSparklesAsync(bool withSound = false)
        {
            if (withSound)
            {
                // The sound state change is started but not awaited, so the returned task follows
                // only the sparkle animation.
                _flyoutSound.ToStateAsync("sfx_sparkle");
            }

            return _rewardSparkles.ToStateAsync("anim");
        }

        public IMapMilestoneObjectiveFlyRewardView WithReward(IContentView rewardView)
        {
            _rewardView = rewardView;

            _rewardIconPlaceholder.AddWithScaling(rewardView, StretchMode.Fill);
            // The placeholder is positioned at half its own width and height; for example, 100x60
            // bounds give (50, 30).
            _rewardIconPlaceholder.TransformModel.Position = new Vector2D(
                _rewardIconPlaceholder.BoundingRect.Width / 2,
                _rewardIconPlaceholder.BoundingRect.Height / 2);

            // Returns this so that creation and reward setup can be chained.
            return this;
        }

        protected override void OnDispose()
        {
            _rewardIconPlaceholder.RemoveChild(_rewardView);
            base.OnDispose();
        }
    }
}
