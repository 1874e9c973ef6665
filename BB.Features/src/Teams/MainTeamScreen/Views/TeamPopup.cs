/*
 * Drives the team home popup: it finds its nodes by id at construction, then shows shared goal
 * amounts, a progress bar and a cycle countdown. It also switches named visual states for the
 * claim button, the dynamite and the map. User actions and timer expiry leave through events that
 * start as empty delegates, so raising them never needs a null check. Callers control the flow:
 * ShowSharedGoal starts the countdown, later calls choose the claim or progress states, and
 * disposal unsubscribes from and disposes the countdown.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.Features.Teams.Common.Models;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.MainTeamScreen.Views
{
    internal class TeamPopup : Popup<TeamNavigationModel>, ITeamPopup
    {
        /// <summary>
        /// Holds the value read from the shared_goal config: the gap below full at which a goal not
        /// yet reached is clamped on the progress bar.
        /// </summary>
        private sealed class SharedGoalConfig
        {
            public float sharedGoalProgressBarStep;
        }

        private readonly IControlComponentHolder _chatTextures;
        private readonly ControlNode _sharedGoalControlNode;
        private readonly ProgressBarNode _teamProgress;
        private readonly AbstractTextRendererNode _maxAmount;
        private readonly AbstractTextRendererNode _currentAmount;
        private readonly AbstractTextRendererNode _timer;
        private readonly Countdown _countdown;
        private readonly RemoteResourceNode<RemoteResourceContentView> _logoView;
        private readonly IControlComponentHolder _claimButtonStates;
        private readonly IControlComponentHolder _dynamiteStates;
        private readonly ControlNode _mapContainerStatus;
        private readonly AbstractButtonNode _claimButton;
        private readonly SharedGoalConfig _config;
        private readonly IControlComponentHolder _dynamiteProgressStates;

        public TeamPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager)
        {
            // Every lookup goes through FindByIdAndVerify, so the scene is expected to contain
            // each of these ids; the shared goal children are searched under the shared_goal node
            // only.
            _dynamiteStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("dynamite_states");
            ChatPlaceholder = rootNode.FindByIdAndVerify<ControlNode>("chat_ph");
            HeaderPlaceholder = rootNode.FindByIdAndVerify<ControlNode>("header_ph");
            SharedGoalInfoTooltipPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("shared_goal_tooltip_ph");
            _chatTextures = rootNode.FindByIdAndVerify<IControlComponentHolder>("chat_textures");
            _sharedGoalControlNode = rootNode.FindByIdAndVerify<ControlNode>("shared_goal");
            _teamProgress = _sharedGoalControlNode.FindByIdAndVerify<ProgressBarNode>("user_progress");
            _maxAmount = _sharedGoalControlNode.FindByIdAndVerify<AbstractTextRendererNode>("max_goal_amount");
            _currentAmount = _sharedGoalControlNode.FindByIdAndVerify<AbstractTextRendererNode>("current_goal_amount");
            _timer = _sharedGoalControlNode.FindByIdAndVerify<AbstractTextRendererNode>("shared_goal_timer");
            var logoPh = _sharedGoalControlNode.FindByIdAndVerify<ContainerNode>("team_logo_ph");
            _claimButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("claim_btn_states");
            _dynamiteProgressStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("dynamite_pb");
            // The logo node fades in its remote content and sits under team_logo_ph; SetTeamLogo
            // only changes its path.
            _logoView = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, fadeAnimationEnabled: true);
            logoPh.AddChild(_logoView);
            
            // The countdown is driven by the game's frame pulse, and its handlers are removed
            // again in OnDispose.
            _countdown = new Countdown(_timer.Game.FramePulse);
            _countdown.Updated += OnCountdownUpdated;
            _countdown.Stopped += OnCountdownStopped;

            _mapContainerStatus = rootNode.FindByIdAndVerify<ControlNode>("map_container_status");
            
            var mapContainer = rootNode.FindByIdAndVerify<ControlNode>("map_container");
            var scrollBar = mapContainer.FindByIdAndVerify<ContainerNode>("scroll_bar_container").FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar");
            var viewArea = mapContainer.FindByIdAndVerify<ControlNode>("table_container");
            // The scroll area takes the size of table_container both as its own size and as its
            // viewport. It uses the scene's scroll bar and is registered as owned by that
            // container.
            MapScrollArea = new ScrollAreaNode(rootNode.Game, viewArea.BoundingRect.Size());
            MapScrollArea.VerticalBar = scrollBar;
            MapScrollArea.ViewportSize = viewArea.BoundingRect.Size();
            viewArea.AddChild(MapScrollArea);
            viewArea.AddOwnership(MapScrollArea);
            
            var closeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");
            closeButton.Clicked += OnCanceled;

            _claimButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("claim_all_btn");
            // Wrapping the events in lambdas invokes whatever subscribers the event holds at click
            // time, so handlers added after construction still fire.
            _claimButton.Clicked += () => ClaimAllClicked();
            var infoButton = _sharedGoalControlNode.FindByIdAndVerify<AbstractButtonNode>("tooltip_btn");
            infoButton.Clicked += () => SharedGoalInfoClicked();
            // ShowSharedGoal reads the progress bar step from this config.
            _config = LoadConfig<SharedGoalConfig>("shared_goal");
        }

        public event Action Loaded = () => {};
        public event Action CancelClicked = () => {};
        public event Action ClaimAllClicked = () => {};
        public event Action TimerStopped = () => {};
        public event Action SharedGoalInfoClicked = () => {};

        /// <summary>
        /// World position of the tooltip placeholder, read again on each access.
        /// </summary>
        public Vector2D SharedGoalRulePosition => SharedGoalInfoTooltipPlaceholder.TransformModel.WorldTransform.Position;
        public ControlNode ChatPlaceholder { get; }
        public ControlNode HeaderPlaceholder { get; }
        public ScrollAreaNode MapScrollArea { get; }
        public ContainerNode SharedGoalInfoTooltipPlaceholder { get; }

        public void DisableChat(bool isChatActive)
        {
            // True maps to the try_later state and false maps to hide.
            _chatTextures.ToState(isChatActive ? "try_later" : "hide");
        }

        public void ShowSharedGoal(TeamGameCycleInfo modelInfo)
        {
            var total = modelInfo.SharedGoalTarget;
            var current = modelInfo.SharedGoalProgress;
            _maxAmount.SetText(total.ToCommaSeparatedString());
            _currentAmount.SetText(current.ToCommaSeparatedString());

            // With a zero or negative target the bar is left as it was, which also avoids dividing
            // by zero.
            if (total > 0)
            {
                var x = (float) current / total;
                // Example with a step of 0.05: 980 of 1000 gives 0.98, which is above 0.95, so the
                // bar shows 0.95 and does not look full before the goal is met. 1000 of 1000 gives
                // exactly 1 and is shown as is, and so is 500 of 1000.
                if (x < 1 && x > 1 - _config.sharedGoalProgressBarStep)
                {
                    _teamProgress.Numeric.Value = 1 - _config.sharedGoalProgressBarStep;
                }
                else
                {
                    _teamProgress.Numeric.Value = x;
                }
            }
            
            var timerInMs = modelInfo.CycleEndTimeMs;
            // The label is set at once, before the first countdown tick; a zero or negative value
            // is shown as zero.
            OnCountdownUpdated(timerInMs <= 0 ? TimeSpan.Zero : TimeSpan.FromMilliseconds(timerInMs));
            // CycleEndTimeMs is used as a duration from now, not as an absolute time.
            _countdown.Start(Time.Now.AddMilliseconds(modelInfo.CycleEndTimeMs));
        }
        
        public async Task AnimateSharedGoalReachedAsync(TeamGameCycleInfo modelInfo, bool withAnimation)
        {
            // The shown amount is never below the target, so it agrees with the full bar set next.
            var newCurrentValue = Math.Max(modelInfo.SharedGoalTarget, modelInfo.SharedGoalProgress);
            _maxAmount.SetText(modelInfo.SharedGoalTarget.ToCommaSeparatedString());
            _currentAmount.SetText(newCurrentValue.ToCommaSeparatedString());
            _teamProgress.Numeric.Value = 1f;
            SetSharedGoalReadyToClaim();

            // With animation, the shared goal node plays its anim state to the end before the
            // claim button shows in up; without animation the button appears at once in up2.
            if (withAnimation)
            {
                await _sharedGoalControlNode.ToStateAsync("anim");
                AnimateShowClaimButton();
            }
            else
            {
                AnimateDisableClaimButton();
            }
        }

        public void AnimateShowClaimButton()
        {
            _claimButtonStates.ToState("show");
            _claimButton.ToState("up");
        }

        public void AnimateDisableClaimButton()
        {
            _claimButtonStates.ToState("show");
            _claimButton.ToState("up2");
        }

        public void AnimateHideClaimButton()
        {
            _claimButtonStates.ToState("hide");
            _teamProgress.Numeric.Value = 1f; // there is no hide state for progress bar...so this is our solution
        }
        
        public void SetSharedGoalNotReached()
        {
            _sharedGoalControlNode.ToState("progress");
        }

        public void SetTeamLogo(string logoPath)
        {
            _logoView.Path = logoPath;
        }

        public void HideClaimButton()
        {
            // Uses the hidden state, unlike AnimateHideClaimButton, which uses hide.
            _claimButtonStates.ToState("hidden");
            _teamProgress.Numeric.Value = 1f; // there is no hide state for progress bar...so this is our solution
        }

        public void ShowClaimButton()
        {
            // Also resets the dynamite to its default state, which AnimateShowClaimButton leaves
            // untouched.
            _dynamiteStates.ToState("default");
            _claimButtonStates.ToState("static");
            _claimButton.ToState("up");
        }

        public void DisableTeamGameCycleMap()
        {
            _mapContainerStatus.ToState("disabled");
        }

        public void SetSharedGoalReadyToClaim()
        {
            _sharedGoalControlNode.ToState("claim");
            _dynamiteProgressStates.ToState("hide_dynamite");
        }

        public void HideDetonator()
        {
            _dynamiteStates.ToState("hidden");
        }

        public void ShowDetonator()
        {
            _dynamiteStates.ToState("default");
        }

        protected override void OnShowed()
        {
            base.OnShowed();
            // Loaded fires only after the base show handling has finished.
            Loaded();
        }

        protected override void OnDispose()
        {
            // Handlers are removed before the countdown is disposed, and the base popup is
            // disposed last.
            _countdown.Updated -= OnCountdownUpdated;
            _countdown.Stopped -= OnCountdownStopped;
            _countdown.Dispose();
            base.OnDispose();
        }

        private void OnCountdownUpdated(TimeSpan time)
        {
            // Minutes are never shown. For example, 2 days 5 hours 30 minutes gives "2d 5h",
            // exactly 3 days gives "3d" after trimming, and anything up to one hour in total, zero
            // included, gives "1h".
            var timeLeft = "";

            if (time.Days > 0)
            {
                timeLeft += $"{time.Days}d ";
            }


            // This branch replaces the whole string; with one hour or less in total there is no
            // days part to lose.
            if (time.TotalHours <= 1)
            {
                timeLeft = "1h";
            }
            else
            {
                if (time.Hours > 0) timeLeft += $"{time.Hours}h ";
            }

            _timer.SetText(timeLeft.Trim());
        }

        private void OnCountdownStopped(TimeSpan time)
        {
            // Expiry is only forwarded; the popup itself changes nothing when the timer stops.
            TimerStopped();
        }

        private void OnCanceled()
        {
            // CancelClicked is raised before the popup closes with TeamNavigationModel.Close as
            // its result.
            CancelClicked();
            DoClose(TeamNavigationModel.Close);
        }
    }
}
