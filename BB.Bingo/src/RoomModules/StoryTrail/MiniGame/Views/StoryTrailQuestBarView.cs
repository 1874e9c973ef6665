/*
 * Controls the quest bar: the collected/required counter, the show/collect/complete states, the
 * panel change indication, and a three-step tutorial with a dark overlay. The layout's
 * "change_panel_counter" and "change_value" animation events are forwarded as events so listeners
 * can update values at those moments. The tutorial flow sets _tutorialFinished to false and, once
 * the third bubble appears, starts a GameTimer. That timer, or an earlier FinishTutorial call,
 * hides the bubble. The flag ensures the hide happens only once per tutorial run.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Core.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailQuestBarView : UiControl, IStoryTrailQuestBarView
    {
        private readonly AbstractTextRendererNode _collectedItemsCount;
        private readonly IControlComponentHolder _showStates;
        private readonly IControlComponentHolder _tutorialStates;
        private readonly IControlComponentHolder _overlayStates;
        private readonly IControlComponentHolder _panelStates;
        private readonly AbstractButtonNode _step1NextButton;
        private readonly AbstractButtonNode _step2NextButton;
        /// <summary>
        /// Taken from the show-state holder and used for both the bubble waits and the finish
        /// timer.
        /// </summary>
        private readonly IFramePulse _framePulse;
        private GameTimer _finishTutorialTimer;
        /// <summary>
        /// Starts as true, so FinishTutorial does nothing unless ShowTutorialAsync has run.
        /// </summary>
        private bool _tutorialFinished = true;

        public event Action ReadyToPopupCounter = delegate { };
        public event Action ReadyToChangeCollectedItemsCount = delegate { };
       

        public StoryTrailQuestBarView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _collectedItemsCount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("amount_tf");
            _showStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("quest");
            _tutorialStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bubbles");
            _overlayStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("black_overlay");
            _panelStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("panel");
            _step1NextButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("next1_btn");
            _step2NextButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("next2_btn");
            // Raised by the quest state animation; listeners use it to pop up the counter at that
            // point.
            rootNode.FindByIdAndVerify<ContainerNode>("quest").AddEventHandler("change_panel_counter", _=> ReadyToPopupCounter());
            rootNode.FindByIdAndVerify<ContainerNode>("panel").AddEventHandler("change_value", _=> ReadyToChangeCollectedItemsCount());
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
            _framePulse = _showStates.FramePulse;
        }

        public IRewardsComponent RewardsComponent { get; }

        public void SetCollectedItemsCount(int collectedItemsCount, int requiredItemsCount)
        {
            // Example: 3 collected of 10 required shows "3/10".
            _collectedItemsCount.SetText($"{collectedItemsCount}/{requiredItemsCount}");
        }

        public Task IndicateCollectedItemsCountChangingAsync(CancellationToken token)
        {
            return _panelStates.ToStateAsync("change", token);
        }

        public void SetDefaultPanelState()
        {
            _panelStates.ToState("default");
        }
        
        public void Show()
        {
            _showStates.ToState("static");
        }

        public void Hide()
        {
            _showStates.ToState("hide");
        }

        public void FinishTutorial()
        {
            // The guard makes repeated calls, or a call racing the timer, apply "step_3_hide" only
            // once.
            if (!_tutorialFinished)
            {
                _tutorialFinished = true;
                _tutorialStates.ToState("step_3_hide");
            }
        }

        public Task CollectItemAsync(CancellationToken token)
        {
            return _showStates.ToStateAsync("collect", token);
        }

        public Task CompleteQuestAsync(CancellationToken token)
        {
            return _showStates.ToStateAsync("complete", token);
        }
        
        /// <summary>
        /// Steps run in order under the token: the "init" state, then the static show state, then
        /// bubble 1. Next comes a wait for the first Next click or the duration, then bubble 2 and
        /// the same kind of wait. After that bubble 3 appears, the finish timer starts, and the
        /// overlay hides. Example with 3000 ms and no clicks: bubble 2 appears after 3 s and bubble
        /// 3 after about 6 s. The overlay starts hiding right away, and bubble 3 hides about 3 s
        /// later when the timer fires.
        /// </summary>
        public Task ShowTutorialAsync(int tutorialBubbleDurationMs, CancellationToken token)
        {
            // Cleared here so that FinishTutorial, whether from the timer or a caller, will hide
            // the final bubble.
            _tutorialFinished = false;
            return new Flow(token, "ShowQuestTutorial")
                .WithTask(() => _showStates.ToStateAsync("init"))
                .WithVoid(Show)
                .WithVoid(() => _tutorialStates.ToState("step_1"))
                .WithTask(() => Task.WhenAny(
                    //if timer elapsed earlier than what OK button clicked and we did not catch this - then all next tasks would run immediately
                    TaskUtils.FromEventSafe(action => _step1NextButton.Clicked += action, action => _step1NextButton.Clicked -= action, token), 
                    MonosyneTimer.WaitSafeAsync(tutorialBubbleDurationMs, _framePulse, token)))
                .WithVoid(() => _tutorialStates.ToState("step_2"))
                .WithTask(() => Task.WhenAny(
                    TaskUtils.FromEventSafe(action => _step2NextButton.Clicked += action, action => _step2NextButton.Clicked -= action, token), 
                    MonosyneTimer.WaitSafeAsync(tutorialBubbleDurationMs, _framePulse, token)))
                .WithVoid(() => _tutorialStates.ToState("step_3"))
                .WithVoid(() => StarTutorialTimer(tutorialBubbleDurationMs))
                .WithTask(() => _overlayStates.ToStateAsync("hide"))
                .Run();
        }

        public Task ShowInitStateAsync(CancellationToken token)
        {
            return _showStates.ToStateAsync("init", token);
        }

        public Task ShowNextQuestInitStateAsync(CancellationToken token)
        {
            return _showStates.ToStateAsync("init_2", token);
        }

        public Task HideOverlayAsync(CancellationToken token)
        {
            return _overlayStates.ToStateAsync("hide", token);
        }

        private void StarTutorialTimer(int tutorialBubbleDurationMs)
        {
            // A new timer is created on each tutorial run, and it uses the same duration as each
            // bubble wait.
            _finishTutorialTimer = new GameTimer(tutorialBubbleDurationMs, _framePulse);
            _finishTutorialTimer.Elapsed += OnFinishTutorialTimerElapsed;
            _finishTutorialTimer.Start();
        }

        private void OnFinishTutorialTimerElapsed()
        {
            // Unsubscribes first so the handler runs only once for this timer.
            _finishTutorialTimer.Elapsed -= OnFinishTutorialTimerElapsed;
            FinishTutorial();
        }
    }
}
