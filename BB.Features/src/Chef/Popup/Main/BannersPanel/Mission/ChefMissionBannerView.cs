/*
 * Binds the mission banner's scene nodes by id and switches them between the progress, cool-off
 * and claim modes. It also sets up the benefit badge and plays its fly animation. The constructor
 * looks up every node once, reads the tooltip's show-state duration, and forwards the claim and
 * info button clicks to the view's two events. ChefMissionBannerController calls these methods and
 * listens to those events.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Utils;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Animator = BB.MonosyneExt.Utils.Animator;

namespace BB.Features.Chef.Popup.Main.BannersPanel.Mission
{
    internal class ChefMissionBannerView : UiControl, IChefMissionBannerView
    {
        private readonly AbstractTextRendererNode _progressText;
        private readonly AbstractTextRendererNode _missionBingosText;
        private readonly ProgressBarNode _progressNode;
        private readonly IControlComponentHolder _almostTooltipStates;
        private readonly IControlComponentHolder _missionStates;
        private readonly IControlComponentHolder _coolOffTooltipStates;
        private readonly AbstractTextRendererNode _coolOffTimerText;
        /// <summary>
        /// Length of the cool-off tooltip's "show" state, read from the scene and treated as
        /// milliseconds.
        /// </summary>
        private readonly TimeSpan _tooltipShowingDuration;
        private readonly IControlComponentHolder _benefitBadgeStates;
        private readonly IControlComponentHolder _missionNumberStates;
        private readonly AbstractTextRendererNode _missionNumberText;
        private readonly IControlComponentHolder _tierTypeStates;
        private readonly ContainerNode _flyBadge;

        /// <summary>
        /// Empty default handlers let the button lambdas raise these events when nothing has
        /// subscribed, with no null check.
        /// </summary>
        public event Action CollectRewardsClicked = () => { };
        public event Action InfoButtonClicked = () => { };

        public ChefMissionBannerView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _missionStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("mission_type");
            _missionBingosText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_mission_bingos");
            _progressText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_current_progress");
            _progressNode = rootNode.FindByIdAndVerify<ProgressBarNode>("mission_pbar");
            _almostTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip_almost");
            _coolOffTimerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_cool_off_timer");
            _coolOffTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip_counting_seconds");
            _benefitBadgeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("benefit");
            _missionNumberStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("m_num");
            _missionNumberText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_mission_num");
            _tierTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tier_type");
            _flyBadge = rootNode.FindByIdAndVerify<ContainerNode>("fly_container");

            // The duration is read as milliseconds; for example, a value of 3000 gives three
            // seconds.
            _tooltipShowingDuration = TimeSpan.FromMilliseconds(_coolOffTooltipStates.FindStateDuration("show"));
            
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_claim").Clicked +=
                () => CollectRewardsClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_mission_info").Clicked +=
                () => InfoButtonClicked();
        }

        public void ShowClaimState()
        {
            _missionStates.ToState("claim");
        }

        public void ShowProgressState(int currentBingoCount, int totalBingoCount)
        {
            _missionStates.ToState("progress");
            SetProgressState(currentBingoCount, totalBingoCount);
        }

        public void AnimateProgressState(int currentBingoCount, int totalBingoCount)
        {
            _missionStates.ToState("to_progress");
            SetProgressState(currentBingoCount, totalBingoCount);
        }

        public void ShowCoolOffState()
        {
            _missionStates.ToState("cool_off");
        }

        public void SetCoolOffTimer(TimeSpan timeSpan)
        {
            _coolOffTimerText.SetText(timeSpan.ToCountdown());

            // This runs on each countdown tick. Once the remaining time drops to the show-state
            // duration or below, the tooltip is switched to "show" on every later tick. For
            // example, with a 3 s duration, 00:00:03 and every tick after it trigger the tooltip.
            if (_tooltipShowingDuration >= timeSpan)
            {
                _coolOffTooltipStates.ToState("show");
            }
        }

        /// <summary>
        /// Shared by the plain and animated progress modes, which differ only in the mission state
        /// they switch to first.
        /// </summary>
        private void SetProgressState(int currentBingoCount, int totalBingoCount)
        {
            _missionBingosText.SetText(totalBingoCount.ToString());
            // For example, 3 of 5 bingos gives the text "3/5", bar state "count_5" and bar values
            // 0, 3 and 5. The scene therefore needs a count_ state for each total used.
            _progressText.SetText($"{currentBingoCount}/{totalBingoCount}");
            _progressNode.ToState($"count_{totalBingoCount}");
            _progressNode.Numeric.SetValues(0, currentBingoCount, totalBingoCount);
        }

        public void ShowAlmostCompletedTooltip()
        {
            _almostTooltipStates.ToState("show");
        }

        public void SetupCoolOffBenefit(bool showBadge, int missionNumber, int tierId)
        {
            _benefitBadgeStates.ToState(showBadge ? "on" : "off");
            _missionNumberText.SetText(missionNumber.ToString());
            // The scene needs a type_ state for every tier id passed; for example, tier 2 needs
            // "type_2".
            _tierTypeStates.ToState($"type_{tierId}");
        }

        public async Task ShowFlyAnimationAsync(Vector2D flyFromWorldPosition)
        {
            // Moves the badge from a world position to its current scene position while the "fly"
            // state plays, then switches to "after_fly".
            using (Animator animator = new Animator(_rootNode.GetFramePulse()))
            {
                float duration = _missionStates.FindStateDuration("fly");
                // The badge's Position is relative to its parent, so the world point is first
                // converted into the parent's local space.
                Vector2D from = _flyBadge.Parent.CalculateWorldToLocal(flyFromWorldPosition);
                Task animateAsync = _missionStates.ToStateAsync("fly");
                // The target is the badge's own position as read here, so the badge ends where the
                // scene placed it.
                Vector2D to = _flyBadge.TransformModel.Position;
                
                // The linear interpolation and the state animation run together over the same
                // duration, and both are awaited before the animator is disposed.
                animator.LinearInterpolation(duration, from, to,
                    v => { _flyBadge.TransformModel.Position = v; });
                
                await Task.WhenAll(animateAsync, animator.AnimateAsync());
            }

            await _missionStates.ToStateAsync("after_fly");
        }
    }
}
