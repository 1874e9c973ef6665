/*
 * Runs the buy-cards-screen tutorial in the game scene and passes itself to every step as the step
 * context. A run starts when the room basis activation event arrives, or when the round timer
 * starts while ChooseCards is completed and RoundAboutToStart is not. Each run clears the step
 * config cache. Configs are built on first request from the room layout: the first two cards and
 * bundle buttons are highlighted and the rest are disabled, and the last step uses the header.
 * SkipFtueBcsTutorial marks all three steps complete without showing them.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Header.HeaderTable.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Steps;
using BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Views;
using BB.Bingo.RoomModules.FtueTutorial.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using Monosyne.Scene.Components;
using BB.Features.TopPanel.Widgets.Common;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen
{
    internal class FtueBcsTutorialController : TutorialControllerBase<IFtueBcsTutorialStepContext>,
        IFtueBcsTutorialStepContext
    {
        /// <summary>
        /// With five cards, cards 0 and 1 and their buttons are highlighted and cards 2 to 4 are
        /// disabled. The sun placeholder is the second one, or the first if only one exists.
        /// </summary>
        private const int CardsToHighlightCount = 2;

        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IWidgetViewsHolder _widgetViewsHolder;

        /// <summary>
        /// Stays null until StartTutorial creates it, so GetStepConfig must not run before a
        /// tutorial run has started.
        /// </summary>
        private Dictionary<TutorialStepId, FtueBcsStepConfig> _stepConfigsMap;

        public FtueBcsTutorialController(IUiFactory uiFactory, ITutorialFacade tutorialFacade,
            NavigationStack navigationStack, IShowTutorialPopupCommand showPopupCommand, ISceneHolder sceneHolder,
            ITutorialStepsFactory<IFtueBcsTutorialStepContext> factory,
            IBingoRoomLayoutView bingoRoomLayoutView, IFtueCityTutorialPathResolver pathResolver, 
            BingoEventAggregator eventAggregator, IWidgetViewsHolder widgetViewsHolder)
            : base(uiFactory, tutorialFacade, navigationStack, showPopupCommand, sceneHolder, factory)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _eventAggregator = eventAggregator;
            _widgetViewsHolder = widgetViewsHolder;

            // Stays false until StartTutorial runs while the controller is still alive.
            IsTutorialLoaded = false;
            ResourcesBundleId = pathResolver.BcsBundleId;

            SceneTypes = new[] { SceneType.Game };
        }

        /// <summary>
        /// The controller is its own step context, so steps read and write its members directly,
        /// such as IsOnlyOneCardBought.
        /// </summary>
        protected override IFtueBcsTutorialStepContext Context => this;
        protected override SceneType[] SceneTypes { get; }

        public bool IsOnlyOneCardBought { get; set; }

        /// <summary>
        /// Queries the layout on every access, so each derived list below reflects the views
        /// present at that moment.
        /// </summary>
        private ISelectBundleRackView BundleRackView => _bingoRoomLayoutView.GetPurchaseBundlesView().SelectBundleRackView;

        private IReadOnlyList<ContainerNode> Cards => BundleRackView.Cards;

        private IReadOnlyList<ButtonNode> CardsBundleButtons => BundleRackView.BundleButtons;

        private IReadOnlyList<ContainerNode> CardsSunPlaceholders => BundleRackView.SunPlaceholders;

        private ContainerNode HeaderNode => _bingoRoomLayoutView.GetView<IHeaderView>().Content;

        private ContainerNode HeaderSunPlaceholder => _bingoRoomLayoutView.GetView<IHeaderView>().SunPlaceholder;

        /// <summary>
        /// ToList takes a snapshot. A config built from it keeps the nodes as they were when the
        /// config was created.
        /// </summary>
        private IReadOnlyList<ControlNode> CardsToDisable => Cards.Skip(CardsToHighlightCount)
            .Cast<ControlNode>().ToList();

        private IReadOnlyList<ButtonNode> ButtonsToDisable => CardsBundleButtons.Skip(CardsToHighlightCount).ToList();
        
        private IReadOnlyList<ContainerNode> CardsToHighlight => Cards.Take(CardsToHighlightCount).ToList();

        private IReadOnlyList<ButtonNode> ButtonsToHighlight => CardsBundleButtons.Take(CardsToHighlightCount).ToList();

        /// <summary>
        /// Take(2).Last() picks the placeholder of the last highlighted card. If there are no
        /// placeholders, Last throws.
        /// </summary>
        private ContainerNode CardSunPlaceholder => CardsSunPlaceholders.Take(CardsToHighlightCount).Last();
        
        public override bool HasFastInitialization => true;
        public override ContainerNode OverlayScene => null;
        
        /// <summary>
        /// Builds and stores the config for the id on first request; unknown ids throw.
        /// </summary>
        public FtueBcsStepConfig GetStepConfig(TutorialStepId id)
        {
            // Because the map is reused within a run, each step id builds its config only once per
            // run.
            if (!_stepConfigsMap.TryGetValue(id, out var config))
            {
                config = CreateStepConfig(id);
                _stepConfigsMap[id] = config;
            }

            return config;
        }

        public void SkipFtueBcsTutorial()
        {
            // Marks the steps complete in the same order that GetSteps runs them.
            CompleteStep(FtueBcsTutorialStepId.ChooseCards);
            CompleteStep(FtueBcsTutorialStepId.ProcessCardsBought);
            CompleteStep(FtueBcsTutorialStepId.RoundAboutToStart);
        }

        protected override void OnStart()
        {
            base.OnStart();
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Started.Subscribe(OnTimerStarted);
        }

        protected override void OnStop()
        {
            // Unsubscribes before the base stop, mirroring the subscription made after the base
            // start.
            _eventAggregator.Room.BingoRoundStatistic.RoundTimer.Started.Unsubscribe(OnTimerStarted);
            base.OnStop();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Returning true consumes the event, so the base handler never sees
            // RoomBasisWasActivated.
            if (e is RoomBasisWasActivated)
            {
                OnRoomBasisActivated();
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override bool IsTutorialAvailable() => true;

        /// <summary>
        /// This method is async void, so callers return immediately and do not wait for the
        /// tutorial run to finish.
        /// </summary>
        private async void StartTutorial()
        {
            if (IsControllerAlive)
            {
                IsTutorialLoaded = true;
                // A fresh map makes the configs capture the current views again instead of reusing
                // views from an earlier run.
                _stepConfigsMap = new Dictionary<TutorialStepId, FtueBcsStepConfig>();
                OnTutorialStarted();
                await RunTutorialAsync();
            }
            else
            {
                // If the controller is no longer alive, the tutorial is finished as aborted
                // instead of being run.
                Complete(TutorialResult.Aborted);
            }
        }

        private void OnRoomBasisActivated()
        {
            StartTutorial();
        }

        private void OnTimerStarted(int _)
        {
            // Resumes only a tutorial that has started but not finished. For example, it runs when
            // ChooseCards is done and RoundAboutToStart is not, and it ignores the timer both
            // before cards were chosen and after the final step.
            if (!TutorialFacade.IsStepCompleted(FtueBcsTutorialStepId.ChooseCards) ||
                TutorialFacade.IsStepCompleted(FtueBcsTutorialStepId.RoundAboutToStart))
            {
                return;
            }

            StartTutorial();
        }

        /// <summary>
        /// The round-about-to-start step highlights only the header and passes null for the nodes
        /// and buttons to disable. Any other id throws ArgumentOutOfRangeException.
        /// </summary>
        private FtueBcsStepConfig CreateStepConfig(TutorialStepId id) =>
            id switch
            {
                FtueBcsTutorialStepId.ChooseCards => new FtueBcsChooseCardsStepConfig(FtueBcsTooltipId.ChooseCardsTooltip,
                    CardsToHighlight, ButtonsToHighlight, CardSunPlaceholder, CardsToDisable, ButtonsToDisable, 
                    BundleRackView),
                FtueBcsTutorialStepId.ProcessCardsBought => new FtueBcsProcessCardsBoughtStepConfig(
                    FtueBcsTooltipId.ProcessCardsBoughtTooltip, _widgetViewsHolder.CreditsWidget),
                FtueBcsTutorialStepId.RoundAboutToStart => new FtueBcsStepConfig(FtueBcsTooltipId.RoundAboutToStartTooltip,
                    new[] { HeaderNode }, HeaderSunPlaceholder, null, null),
                _ => throw new ArgumentOutOfRangeException(nameof(id), id, null)
            };
    }
}
