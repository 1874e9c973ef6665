/*
 * Drives the scratch cards main popup. The constructor finds scene nodes by id, routes their
 * buttons to the public events, and builds the progress map, the dashboard and one selection
 * component for each numbered "game_" container. SetData pushes a model into the timer, the
 * selection components, the dashboard and the map. The async methods chain state-holder
 * transitions with the two components' own animations. ConfigureView should run before any
 * animation, because until then the stored durations are zero; disposal tears down the countdown
 * and every selection component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.ScratchCards.Models;
using BB.Features.ScratchCards.ProgressMap;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.ScratchCards.Views
{
    internal class ScratchCardsMainView : Popup<Unit>, IScratchCardsMainView
    {
        /// <summary>
        /// Switches the view between the "selection" state (Reset) and the "game" state
        /// (AnimateMiniGameSelection).
        /// </summary>
        private readonly IControlComponentHolder _viewControl;
        private readonly IControlComponentHolder _fadeControl;
        private readonly IControlComponentHolder _timerControl;
        private readonly AbstractTextRendererNode _timerText;
        /// <summary>
        /// Holds one component per "game_N" node in lookup order; slot i stands for mini game
        /// number i + 1.
        /// </summary>
        private readonly IScratchCardsSubGameSelectionComponent[] _selectionComponents;

        private readonly IControlComponentHolder _progressStates;
        private readonly IControlComponentHolder _progressiveWinStates;
        private readonly IControlComponentHolder _dashboardMapStates;
        private readonly IControlComponentHolder _backgroundSoundStates;

        /// <summary>
        /// Rebuilt on each SetData when the timer node exists and the model has an expiration;
        /// otherwise it keeps its last value or stays null.
        /// </summary>
        private Countdown _timer;
        /// <summary>
        /// Both delays come from ConfigureView and are read later by the progress, dashboard and
        /// map-idle animations.
        /// </summary>
        private int _progressDurationMs;
        private int _milestoneStepDelayMs;
        private IScratchCardsNotEnoughPointsToolTip _notEnoughPointsToolTip;

        /// <summary>
        /// The empty default handlers let each event be raised without subscribers, with no null
        /// check.
        /// </summary>
        public event Action Shown = () =>
        {
        };

        public event Action FadeClicked = () =>
        {
        };

        public event Action InfoButtonClicked = () =>
        {
        };

        public event Action LootTablesButtonClicked = () =>
        {
        };

        public event Action<int> MiniGameSelected = a =>
        {
        };

        public event Action MapButtonClicked = () =>
        {
        };

        public ScratchCardsMainView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<AbstractNode, IProgressMapComponent> progressMapComponentFactory,
            Func<ContainerNode, IScratchCardsSubGameSelectionComponent> selectionComponentFactory,
            Func<AbstractNode, IScratchCardsDashboardComponent> dashboardComponentFactory) :

            base(rootNode, contentManager)
        {
            MiniGameContainer = _rootNode.FindById<ContainerNode>("game_object_ph");

            _viewControl = _rootNode.FindById<IControlComponentHolder>("minigame_cont");
            _fadeControl = _rootNode.FindById<IControlComponentHolder>("fade");

            var timerContNode = _rootNode.FindById<ContainerNode>("timer");
            // The timer container is optional. Without it, _timerControl and _timerText stay null,
            // IsTimerCreated is false, and SetData skips the timer entirely.
            if (timerContNode != null)
            {
                _timerControl = timerContNode.FindById<IControlComponentHolder>("timer");
                _timerText = timerContNode.FindById<AbstractTextRendererNode>("tf_time");
            }

            _rootNode.FindById<ButtonNode>("btn_fade").Clicked += () => FadeClicked();

            LootTableContainers = _rootNode.FindByIndexFormat<ContainerNode>("loot_paytable_{0}_ph", 1).ToArray();

            _rootNode.FindById<ButtonNode>("btn_rules").Clicked += () => InfoButtonClicked();
            _rootNode.FindById<ButtonNode>("btn_info_game").Clicked += () => LootTablesButtonClicked();
            _rootNode.FindById<ButtonNode>("btn_dashboard_map").Clicked += () => MapButtonClicked();

            ProgressMapComponent = progressMapComponentFactory(_rootNode.FindById("progression_map_dashboard"));
            DashboardComponent = dashboardComponentFactory(_rootNode.FindById("dashboard_cont"));

            // The number of "game_N" containers found decides both GamesCount and the size of the
            // selection array.
            var selectionNodes = _rootNode.FindByIndexFormat<ContainerNode>("game_{0}", 1).ToArray();
            _selectionComponents = new IScratchCardsSubGameSelectionComponent[selectionNodes.Length];
            FramePulse = _rootNode.GetFramePulse();

            GamesCount = selectionNodes.Length;
            _progressStates = _rootNode.FindById<IControlComponentHolder>("progress_cont");
            _progressiveWinStates = _rootNode.FindById<IControlComponentHolder>("progressive_win_cont");
            _dashboardMapStates = _rootNode.FindById<IControlComponentHolder>("btn_dashboard_map");

            for (int i = 0; i < selectionNodes.Length; i++)
            {
                var sub = selectionComponentFactory(selectionNodes[i]);
                _selectionComponents[i] = sub;
                // The copy gives each closure its own number. Capturing the loop variable i would
                // make every handler report the value i holds after the loop ends. Example: the
                // third node (i = 2) raises MiniGameSelected(3).
                var index = i + 1;
                sub.Selected += () => MiniGameSelected(index);
            }

            // Reacts only to string ParamEvents whose value is "map_start_animation", ignoring
            // case. Every other event posted on the map button container passes by.
            var filter = new NodeEventCallbackFilter(e =>
                e is ParamEvent<string> paramEvent &&
                paramEvent.Param.Equals("map_start_animation", StringComparison.OrdinalIgnoreCase));

            _rootNode.FindById<ContainerNode>("btn_dashboard_map_cont").EventFilters.Add(filter);
            filter.EventPosted += OnMapAnimationEventPosted;
            _backgroundSoundStates = _rootNode.FindById<IControlComponentHolder>("music");
            // Music starts in the "play" state as soon as the view is built.
            _backgroundSoundStates.ToState("play");

            IgnoreBackButton();
            HandleCloseButton(rootNode.FindById<ButtonNode>("btn_close"));
        }

        private bool IsTimerCreated => _timerControl != null;

        public IFramePulse FramePulse { get; }
        public int GamesCount { get; }
        public ContainerNode MiniGameContainer { get; }
        public IReadOnlyList<ContainerNode> LootTableContainers { get; }
        public IProgressMapComponent ProgressMapComponent { get; }
        public IScratchCardsDashboardComponent DashboardComponent { get; }

        public bool SelectionEnabled
        {
            // Write-only: the same flag goes to every selection component.
            set
            {
                _selectionComponents.ForEach(c => c.Enabled = value);
            }
        }

        public void ConfigureView(int progressDurationMs, int milestoneStepDelayMs)
        {
            _progressDurationMs = progressDurationMs;
            _milestoneStepDelayMs = milestoneStepDelayMs;
        }

        public void SetNotEnoughPointsToolTip(IScratchCardsNotEnoughPointsToolTip toolTip)
        {
            _notEnoughPointsToolTip = toolTip;
            // Registers the tooltip with this view's content through AddOwnership.
            Content.AddOwnership(_notEnoughPointsToolTip);
        }

        public void SetBalance(int balance)
        {
            DashboardComponent.SetBalance(balance);
        }

        public void SetData(ScratchCardsModel model)
        {
            if (IsTimerCreated)
            {
                SetUpTimer(model);
            }

            SetSelectionData(model);
            DashboardComponent.SetData(model.GameData);

            var progress = model.GameData.MilestoneProgress;
            // The map is set straight to the model's milestone value and max, with no animation.
            ProgressMapComponent.SetProgress(progress.Value, progress.Max, 0);
        }

        public void SetSelectionData(ScratchCardsModel model)
        {
            // Walks the model's cards, not the components, so card i goes to component i. The
            // model must not carry more cards than there are "game_N" nodes.
            for (int i = 0; i < model.Cards.Count; i++)
            {
                _selectionComponents[i].SetData(model.Cards[i]);
            }
        }

        public void AnimateMiniGameSelection()
        {
            _viewControl.ToState("game");
        }

        public void ToggleFade(bool show)
        {
            _fadeControl.ToState(show ? "show" : "hide");
        }

        public void Reset()
        {
            _viewControl.ToState("selection");
        }

        /// <summary>
        /// Needs SetNotEnoughPointsToolTip to have run first. The tooltip anchors to the
        /// placeholder for the given card, such as "tooltip_game_2_ph" for card 2.
        /// </summary>
        public void SnowNotEnoughPointsToolTip(int cardNumber, int amount)
        {
            _notEnoughPointsToolTip.ShowInfo(Content.FindById<ContainerNode>($"tooltip_game_{cardNumber}_ph"),
                amount.ToCommaSeparatedString());
        }

        public void BackgroundSoundPlay()
        {
            _backgroundSoundStates.ToState("play");
        }

        public void BackgroundSoundStop()
        {
            _backgroundSoundStates.ToState("stop");
        }

        /// <summary>
        /// The steps run in order: enlarge the progress area, show the win banner for the game
        /// index, start the increment state, and animate the dashboard and the map together over
        /// the same duration. Then it hides the banner and awaits the end of the increment.
        /// </summary>
        public async Task PlayProgressAnimationAsync(int index, int endRoundProgressValue, int endLevelProgressValue)
        {
            await _progressStates.ToStateAsync("large");
            await _progressiveWinStates.ToStateAsync($"game_{index}");
            // Not awaited, so the increment state runs alongside the two bar animations.
            _progressStates.ToState("start_increment");

            await Task.WhenAll(
                DashboardComponent.AnimateProgressAsync(endRoundProgressValue, _progressDurationMs),
                ProgressMapComponent.AnimateProgressAsync(endLevelProgressValue, _progressDurationMs)
            );

            _progressiveWinStates.ToState("hide");
            await _progressStates.ToStateAsync("end_increment");
        }

        public Task PlaySwitchMapAnimationAsync()
        {
            return _dashboardMapStates.ToStateAsync("flip_down");
        }

        public Task AnimateSetDashboardDataAsync(ScratchCardsDataModel gameData, CancellationToken cancellationToken)
        {
            return DashboardComponent.AnimateSetRoundDataAsync(gameData, _progressDurationMs, cancellationToken);
        }

        /// <summary>
        /// The dashboard level data and the map progress animate at the same time, and the returned
        /// task ends only when both finish.
        /// </summary>
        public Task AnimateSetProgressMapDataAsync(ScratchCardsModel data, CancellationToken cancellationToken)
        {
            return Task.WhenAll(
                DashboardComponent.AnimateSetLevelDataAsync(data, cancellationToken),
                ProgressMapComponent.AnimateSetProgressAsync(data.GameData.MilestoneProgress, _progressDurationMs));
        }

        protected override void OnShowed()
        {
            // Subscribers hear Shown before the base popup runs its own show handling.
            Shown();
            base.OnShowed();
        }

        protected override void OnDispose()
        {
            DisposeTimer();
            _selectionComponents.ForEach(c => c.Dispose());
            base.OnDispose();
        }

        private void DisposeTimer()
        {
            // Handlers are detached before disposal, so a stopped countdown can no longer change
            // the timer nodes.
            if (_timer != null)
            {
                _timer.Updated -= OnTimerUpdated;
                _timer.Stopped -= OnTimerStopped;
                _timer.Dispose();
            }
        }

        /// <summary>
        /// async void, because it is an event handler. Each matching event replays the map idle
        /// animation with the milestone step delay.
        /// </summary>
        private async void OnMapAnimationEventPosted(Event e)
        {
            await ProgressMapComponent.PlayMapIdleAnimationAsync(_milestoneStepDelayMs);
        }

        private void OnTimerStopped(TimeSpan a)
        {
            _timerControl.ToState("badge");
        }

        /// <summary>
        /// Every tick forces the "timer" state and writes the remaining time. When the countdown
        /// stops, OnTimerStopped switches to "badge".
        /// </summary>
        private void OnTimerUpdated(TimeSpan timeSpan)
        {
            _timerControl.ToState("timer");
            _timerText.ChangeText(timeSpan.ToDaysLeftOrCountdown());
        }

        private void SetUpTimer(ScratchCardsModel model)
        {
            // Any earlier countdown is disposed first, so repeated SetData calls leave at most one
            // timer running.
            DisposeTimer();
            if (model.HasExpiration)
            {
                _timer = new Countdown(_timerControl.FramePulse, 1000f, 1000f);
                _timer.Updated += OnTimerUpdated;
                _timer.Stopped += OnTimerStopped;
                _timer.Start(model.Timer.DateEnd);
            }
            else
            {
                // A model with no expiration shows the "default" state and creates no countdown.
                _timerControl.ToState("default");
            }
        }
    }
}
