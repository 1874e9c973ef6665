/*
 * Shows the player's avatar marker on the tiers map, with a progress bar and a point count, placed
 * horizontally by tier index. Initialize must supply the tier spacing before Setup, because
 * positioning multiplies that spacing by the index. Setup subscribes to the avatar view model and
 * applies its current tier, progress and points. A progress trigger runs a timed animation of the
 * bar and points, then reports completion. A level-up trigger resets the bar, moves to the new
 * tier and reports completion immediately.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    using BB.Assets;
    using Core.Utils;
    using Monosyne;
    using Monosyne.Content;
    using MonosyneExt;
    using MonosyneExt.Utils;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using System.Threading.Tasks;

    internal class ChefTiersMapPopupUserAvatarView : UiControl
    {
        private const int DefaultPercent = 0;
        private const int CompletedPercent = 100;

        private readonly AbstractTextRendererNode _userPointsText;
        private readonly ProgressBarNode _progressNode;

        private ChefTiersMapUserAvatarViewModel _viewModel;
        private int _tiersDistance;

        public ChefTiersMapPopupUserAvatarView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _userPointsText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tier_pt");
            _progressNode = rootNode.FindByIdAndVerify<ProgressBarNode>("player_progressbar");

            // The bar runs from 0 to 100, so every progress value it receives is a percent.
            _progressNode.Numeric.Min = 0;
            _progressNode.Numeric.Max = CompletedPercent;
            _progressNode.Numeric.Value = DefaultPercent;
            rootNode.BlockEvents = true;
        }

        public void Initialize(int tiersDistance)
        {
            _tiersDistance = tiersDistance;
        }

        public void Setup(ChefTiersMapUserAvatarViewModel viewModel)
        {
            // Handlers are added here and nothing in this class removes them, so each Setup call
            // adds another set.
            _viewModel = viewModel;

            _viewModel.ProgressAnimationTriggered += OnProgressAnimationTriggered;
            _viewModel.CurrentTierLevelUpAnimationTriggered += OnCurrentTierLevelUpAnimationTriggered;

            UpdateTier(viewModel.TierIndex);
            UpdateProgress(viewModel.Progress);
            UpdatePoints(viewModel.PointsAmount);
        }

        private void UpdateProgress(float progress)
        {
            _progressNode.Numeric.Value = progress;
        }

        private void UpdatePoints(int points)
        {
            _userPointsText.SetText(points.ToCommaSeparatedString());
        }

        private void UpdateTier(int tierIndex)
        {
            // With a spacing of 200 and tier index 3, the marker sits at PositionX 600.
            Content.TransformModel.PositionX = _tiersDistance * tierIndex;
        }

        /// <summary>
        /// This is async void because it is an event handler. The completion event fires only after
        /// both animators finish, and that is what TriggerTierProgressAnimationAsync waits for.
        /// </summary>
        private async void OnProgressAnimationTriggered(ChefTierMapProgressAnimationModel animationModel)
        {
            await UpdateProgressAsync(animationModel);

            _viewModel.RaiseFillProgressAnimationCompleted();
        }

        private void OnCurrentTierLevelUpAnimationTriggered()
        {
            // The bar restarts from 0 at the new tier. Completion is raised synchronously, so a
            // caller's wait task completes inside the trigger call.
            UpdateProgress(0.0f);
            UpdateTier(_viewModel.TierIndex);
            _viewModel.RaiseAvatarLevelUpAnimationCompleted();
        }

        private Task UpdateProgressAsync(ChefTierMapProgressAnimationModel animationModel)
        {
            var framePulse = Content.GetFramePulse();
            var progressAnimator = new Animator(framePulse);
            // Progress is interpolated continuously, while points use discrete steps so the text
            // shows whole numbers. Both animators share one frame pulse and one duration, so they
            // finish together.
            progressAnimator.LinearInterpolation(animationModel.AnimationDurationMs, animationModel.StartProgress, animationModel.EndProgress, UpdateProgress);

            var pointsAnimator = new Animator(framePulse);
            pointsAnimator.LinearDiscreteInterpolation(animationModel.AnimationDurationMs, animationModel.StartPoints, animationModel.EndPoints, UpdatePoints);

            return Task.WhenAll(progressAnimator.AnimateAsync(), pointsAnimator.AnimateAsync());
        }
    }
}
