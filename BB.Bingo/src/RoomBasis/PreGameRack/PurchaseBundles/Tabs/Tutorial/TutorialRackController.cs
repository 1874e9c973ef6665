/*
 * Runs the card-selection tutorial as a tab of the purchase rack. Initialization builds the
 * tutorial view with a mode selector that lists every mode as unlocked. Start marks the tutorial
 * as in progress, attaches the view to the layout's base purchase view and runs each step from the
 * steps factory in order. When the last step finishes, the controller selects a mode, clears the
 * in-progress flag and bubbles FinishTutorialEvent to the parent, which switches back to the
 * select-bundle tab.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Events;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Models;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Steps;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial.Views;
using BB.Bingo.RoomBasis.PreGameRack.WaitRack.Views;
using BB.Controllers;
using BB.Features.Communication.Bff;
using BB.Features.Rewards;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial
{
    internal class TutorialRackController : ControllerBase
    {
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IPurchaseBundlesRackViewsFactory _purchaseBundlesRackViewsFactory;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

        private readonly ITutorialRackViewFactory _tutorialRackViewFactory;
        private readonly ITutorialRackStepsFactory _tutorialRackStepsFactory;
        private readonly IBingoSession _bingoSession;

        private ITutorialRackView _tutorialView;
        private const string CardSelectionText = "Card Selection";

        public TutorialRackController(
            IBffModuleInfoProvider bffModuleInfoProvider,
            BingoEventAggregator eventAggregator,
            IPurchaseBundlesRackViewsFactory purchaseBundlesRackViewsFactory,
            IBingoRoomLayoutView bingoRoomLayoutView,
            ITutorialRackViewFactory tutorialRackViewFactory,
            ITutorialRackStepsFactory tutorialRackStepsFactory,
            IBingoSession bingoSession
        )
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _eventAggregator = eventAggregator;

            _purchaseBundlesRackViewsFactory = purchaseBundlesRackViewsFactory;
            _bingoRoomLayoutView = bingoRoomLayoutView;

            _tutorialRackViewFactory = tutorialRackViewFactory;
            _tutorialRackStepsFactory = tutorialRackStepsFactory;
            _bingoSession = bingoSession;
        }

        protected override void OnInitialize()
        {
            CreateTutorialView();
        }

        protected override async void OnStart()
        {
            // The provider flag is set and the started event is raised before any view work, so
            // listeners know the tutorial is active while it runs.
            _bffModuleInfoProvider.IsTutorialInProgress = true;
            _eventAggregator.Room.PurchaseBundlesTutorialStarted.Raise();

            _tutorialView.SetHeaderText(CardSelectionText);
            // Relies on the base view having been registered with the layout by the parent
            // PurchaseBundlesController.
            _bingoRoomLayoutView.GetView<IPurchaseBundlesBaseView>()
                .AddTutorialView(_tutorialView);

            // OnStart is async void, so the whole tutorial runs after OnStart has returned; OnStop
            // may be called while steps are still being awaited.
            await RunTutorialAsync();
        }

        protected override void OnStop()
        {
            _bingoRoomLayoutView.GetView<IPurchaseBundlesBaseView>()
                .RemoveTutorialView(_tutorialView);
        }

        protected override void OnDispose()
        {
            _tutorialView.Dispose();
        }

        private void CreateTutorialView()
        {
            // With a puzzle collection type, the view factory also switches the view to its puzzle
            // state.
            _tutorialView = _tutorialRackViewFactory.CreateModesTutorialView(_bingoSession.City.CollectionType);

            var bffModel = _bffModuleInfoProvider.Model;
            var modeSelectorView = _purchaseBundlesRackViewsFactory.CreateModeSelectorView(bffModel);
            
            // The mode count passed here is what the view uses to gray out the increase button on
            // the last mode.
            _tutorialView.SetModeSelector(modeSelectorView, bffModel.Modes.Length);

            var modesIds = bffModel.Modes.Select(m => m.ModeId).ToArray();
            // Every mode is shown as unlocked and the first page is selected; with three modes,
            // ModesStates becomes three Unlocked entries in the same order as ModesIds.
            var progressDataModel = new ModeProgressDataModel
            {
                ModesStates = Enumerable.Repeat(ModeAvailabilityStatus.Unlocked, modesIds.Length).ToArray(),
                ModesIds = modesIds,
                SelectedPageIndex = 0
            };
            
            _tutorialView.ModeSelector.SetDataModel(progressDataModel);
            _tutorialView.ModeSelector.SetModesView();
            
            // Both progress buttons start disabled; the view's IncreaseMode and DecreaseMode
            // disable them again before updating their look.
            _tutorialView.DisableProgressButtons();
        }

        private async Task RunTutorialAsync()
        {
            IReadOnlyList<ITutorialRackStep> steps = _tutorialRackStepsFactory.Create();
            // The context gives each step both the tutorial view and this controller.
            var context = new TutorialRackContext(_tutorialView, this);
            foreach (ITutorialRackStep step in steps)
            {
                await step.ExecuteAsync(context);

                // If the controller was stopped or disposed during a step, the loop ends without
                // CompleteTutorial, so the in-progress flag stays set and neither the completed
                // event nor FinishTutorialEvent is raised.
                if (IsControllerDead)
                {
                    return;
                }
            }

            CompleteTutorial();
        }

        private void CompleteTutorial()
        {
            // Provider state and the completed event are updated before the bubbling event,
            // because the parent reacts to FinishTutorialEvent by switching away from this tab.
            _bffModuleInfoProvider.SelectMode(1);
            _bffModuleInfoProvider.IsTutorialInProgress = false;

            _eventAggregator.Room.PurchaseBundlesTutorialCompleted.Raise();
            DispatchBubblingEvent(FinishTutorialEvent.Default);
        }
    }
}
