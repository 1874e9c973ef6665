/*
 * Shows the popup that follows completing a puzzle tier, with a puzzle panel, the completed and
 * next tier names, and both reward sets, then completes with Unit.Nothing. OnStart fixes the
 * order: create the view and panel, set up the popup, then show it. After each await it checks for
 * cancellation or a dead controller and stops, disposing what was created so far. The continue
 * button can share a feed post listing the completed tier's collection item ids, then always
 * switches the popup to its reward state. OnStop releases the panel and popup.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.City.Tiers;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles;
using BB.Features.Inventory.CollectionItems.CollectionPuzzles.Panel;
using BB.Features.Inventory.Popups.Tiers.Puzzles.Common;
using BB.Features.Inventory.Popups.Tiers.Puzzles.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;
using XLog;
using System.Linq;

namespace BB.Features.Inventory.Popups.Tiers.Puzzles
{
    public class CompletePuzzleTierController : ControllerWithResultBase<Unit>
    {
        /// <summary>
        /// CompletedTier and NextTier are dereferenced during setup, so both must be set; equal
        /// tier numbers mark a recomplete.
        /// </summary>
        public class Parameters
        {
            public ITier CompletedTier;
            public ITier NextTier;

            public int CityId;

            public RewardModel[] RewardsForCompletedTier;
            public RewardModel[] RewardsForNextTier;
        }

        static readonly Logger Log = LogManager.Default.GetLogger(nameof(CompletePuzzleTierController));

        readonly ICompletePuzzleTierFactory _viewFactory;
        readonly IShowPopupCommand _showPopupCommand;

        readonly ICollectionPuzzlePanelBuilder _builder;
        readonly IFeedpostSharingCommand _feedpostSharingCommand;

        readonly Parameters _parameters;
        readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        /// <summary>
        /// Built in CreatePopupAsync and owned here: it is disposed in OnStop, or right away if the
        /// controller dies while it is being built.
        /// </summary>
        ICollectionPuzzlePanel _puzzlePanel;

        /// <summary>
        /// Null until creation succeeds; OnStop uses that to skip popup cleanup.
        /// </summary>
        ICompletePuzzleTierPopup _popup;

        public override bool HasFastInitialization => true;

        public CompletePuzzleTierController(Parameters parameters,
            ICompletePuzzleTierFactory viewFactory,
            IShowPopupCommand showPopupCommand,
            ICollectionPuzzlePanelBuilder builder,
            IFeedpostSharingCommand feedpostSharingCommand,
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _parameters = parameters;
            _viewFactory = viewFactory;
            _showPopupCommand = showPopupCommand;

            _builder = builder;
            _feedpostSharingCommand = feedpostSharingCommand;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var createOperation = await CreatePopupAsync();

            // A cancelled creation or a controller that died while it waited ends through Cancel,
            // and the operation's result is disposed only if it actually completed.
            if (createOperation.IsCancelled || IsControllerDead)
            {
                createOperation.DisposeIfCompleted();
                Cancel();

                return;
            }

            _popup = createOperation.Result;

            await SetupPopupAsync();

            // If the controller died during setup, the controller completes instead of cancelling,
            // and the popup is never shown.
            if (IsControllerDead)
            {
                Complete(Unit.Nothing);
                return;
            }

            // Showing blocks without tap-outside dismissal, and the controller completes only
            // after this call returns.
            await _showPopupCommand.ShowPopupAsync(this, _popup, ShowingBehaviors.DefaultNoTapOutside);

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            // Runs even when no popup was created, because the panel may exist on its own.
            _puzzlePanel.DisposeIfNotNull();

            if (_popup == null)
            {
                return;
            }

            // Detaching the handler before disposal keeps a late button press from reaching a
            // disposed popup.
            _popup.OnContinueButtonPressed -= OnContinueButtonPressed;

            _popup.Dispose();
        }

        protected override void OnDispose()
        {
        }

        async void OnContinueButtonPressed()
        {
            try
            {
                // Sharing happens only when the user left the share option ticked; otherwise the
                // press goes straight to the reward state.
                if (_popup.ShareChecked)
                {
                    var feedpostModel = Feedpost.CollectionList(
                        _parameters.CompletedTier.CollectionItems
                            .Select(x => x.Id)
                            .ToArray());

                    await _feedpostSharingCommand.ExecuteAsync(this, feedpostModel);
                }
            }
            catch (Exception error)
            {
                // The error is logged with the tier number and swallowed, so a failed share never
                // blocks the flow.
                Log.Error($"Error during share puzzle, tierNumber: {_parameters.CompletedTier.Number}", error);
            }
            finally
            {
                // In a finally block, so the reward state appears whether sharing was skipped,
                // succeeded or threw.
                _popup.ShowRewardState();
            }
        }

        async Task SetupPopupAsync()
        {
            // Subscribed before any setup, so a press during reward loading is still handled.
            _popup.OnContinueButtonPressed += OnContinueButtonPressed;

            SetupCompletedTier();
            SetupNextTier();

            // Equal numbers, e.g. completed 5 and next 5, mean the tier was completed again, so
            // the popup switches to its recomplete state.
            if (_parameters.CompletedTier.Number == _parameters.NextTier.Number)
            {
                _popup.SetRecompleteState();
            }

            await SetupRewardsAsync();
        }

        void SetupNextTier()
        {
            _popup.SetNextTierName(_parameters.NextTier.Name);
            _popup.SetNextTier(_parameters.NextTier.Number);
        }

        void SetupCompletedTier()
        {
            _popup.SetCompletedTierName(_parameters.CompletedTier.Name);
            _popup.ShowRewardContainerForCompletedTier(_parameters.CompletedTier.Number);
        }

        /// <summary>
        /// Both reward components are filled concurrently with the same stop token; the returned
        /// task finishes when both do.
        /// </summary>
        Task SetupRewardsAsync()
        {
            var completedTierRewardsTask =
                _setupRewardsComponentCommand.ExecuteAsync(_popup.RewardsComponentForCompletedTier,
                    _parameters.RewardsForCompletedTier, StopToken);

            var nextTierRewardsTask =
                _setupRewardsComponentCommand.ExecuteAsync(_popup.RewardsComponentForNextTier,
                    _parameters.RewardsForNextTier, StopToken);

            return Task.WhenAll(completedTierRewardsTask, nextTierRewardsTask);
        }

        async Task<IOperationResult<ICompletePuzzleTierPopup>> CreatePopupAsync()
        {
            // The view is created for the city and the completed tier's number.
            var createOperation = await _viewFactory.CreatePopupAsync(_parameters.CityId,
                _parameters.CompletedTier.Number, StopToken);

            if (createOperation.IsCancelled || IsControllerDead)
            {
                createOperation.DisposeIfCompleted();

                return new OperationResult<ICompletePuzzleTierPopup>();
            }

            var view = createOperation.Result;

            // The panel draws into the view's puzzle container, ignores the recomplete state and
            // scales vertically.
            var puzzleParameters = new PuzzleContainerParameters
            {
                PuzzleContainer = view.PuzzleContainer,
                IgnoreRecompleteState = true,
                Scale = PuzzleScaleType.VerticalScaling
            };

            // The panel defaults to the next tier's number, not the completed one.
            _puzzlePanel = await _builder
                .WithPuzzle(puzzleParameters)
                .WithDefaultTier(_parameters.NextTier.Number)
                .BuildAsync(_parameters.CityId, StopToken);

            // Dying during the build leaves the dead controller for OnStart to see, so panel and
            // view are released here, as OnStart will not receive them.
            if (IsControllerDead)
            {
                _puzzlePanel.DisposeIfNotNull();
                view.Dispose();

                return new OperationResult<ICompletePuzzleTierPopup>();
            }

            // The original operation is returned so OnStart reads the view from its Result.
            return createOperation;
        }
    }
}
