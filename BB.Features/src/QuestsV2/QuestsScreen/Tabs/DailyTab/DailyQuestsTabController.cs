/*
 * Drives the daily quests tab. On initialization it puts the view into one of three states: all
 * quests completed, loading failed, or a table of quest tiles. On start it attaches a reset-timer
 * child controller. When a ResetTimerExpiredEvent arrives, it removes the timer, fetches fresh tab
 * data behind a spinner overlay, replaces the model and rebuilds the tiles and the timer. The
 * model field is read by both tile setup and timer setup, so it must be replaced before either
 * runs. Clicks on clickable tiles are passed upward as game-link request events.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.QuestsV2.QuestsScreen.Common.Events;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Commands;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable;
using BB.Features.QuestsV2.QuestsScreen.Views;
using BB.Features.QuestsV2.QuestsScreen.Views.Components;
using BB.Utils;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab
{
    /// <summary>
    /// DailyQuestsTabController class.
    /// Responsible for flow and orchestration of Daily Tab.
    /// </summary>
    internal class DailyQuestsTabController : ControllerBase
    {
        /// <summary>
        /// Constructor inputs for the controller: the initial tab model and the view the controller
        /// drives.
        /// </summary>
        public class Parameters
        {
            public readonly DailyTabModel DailyTabModel;
            public readonly IDailyTabComponent DailyTabComponent;

            public Parameters(DailyTabModel dailyTabModel, IDailyTabComponent dailyTabComponent)
            {
                DailyTabModel = dailyTabModel;
                DailyTabComponent = dailyTabComponent;
            }
        }

        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IGetDailyTabDataAndPreloadResourcesCommand _getDataAndPreloadResourcesCommand;
        private readonly IDailyTabComponent _view;

        /// <summary>
        /// Current tab data; it is not readonly because a reset replaces it with fetched data or
        /// with DailyTabModel.Empty.
        /// </summary>
        private DailyTabModel _model;

        /// <summary>
        /// View models of the tiles now shown. Null when no table is set up, as in the completed or
        /// failed state, or after ClearQuestTiles.
        /// </summary>
        private IReadOnlyList<DailyQuestTileViewModel> _viewModels;
        /// <summary>
        /// Child controller running the reset countdown, or null when none is attached.
        /// </summary>
        private ControllerBase _resetController;

        public DailyQuestsTabController(Parameters parameters,
            ICreateControllerCommand createControllerCommand,
            IOverlayFactory overlayFactory,
            IGetDailyTabDataAndPreloadResourcesCommand getDataAndPreloadResourcesCommand)
        {
            _createControllerCommand = createControllerCommand;
            _overlayFactory = overlayFactory;
            _getDataAndPreloadResourcesCommand = getDataAndPreloadResourcesCommand;

            _model = parameters.DailyTabModel;
            _view = parameters.DailyTabComponent;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Builds the initial view state from the model passed in the parameters; the timer is
        /// added later, in OnStart.
        /// </summary>
        protected override void OnInitialize()
        {
            CreateAndSetupTiles();
        }

        protected override void OnStart()
        {
            StartResetTimer();
        }

        /// <summary>
        /// Undoes what OnStart and tile setup created. Tile Clicked handlers are detached so the
        /// old view models no longer call back into this controller.
        /// </summary>
        protected override void OnStop()
        {
            ClearQuestTiles();
            ClearResetTimer();
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }

        /// <summary>
        /// A reset expiry triggers a reload and is reported as handled, so it goes no further.
        /// Every other event goes to the base handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is ResetTimerExpiredEvent)
            {
                ResetDailyQuests();
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Reload sequence. The using blocks dispose the spinner overlay and the child view context
        /// on every exit path, including the early returns.
        /// </summary>
        private async void ResetDailyQuests()
        {
            using (var childViewContext = ViewContext.CreateChild())
            {
                using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerOverlay))
                {
                    // The expired timer is removed before loading starts; StartResetTimer adds a
                    // fresh one after new data arrives.
                    ClearResetTimer();

                    var result = await _getDataAndPreloadResourcesCommand.ExecuteAsync(childViewContext, StopToken);

                    // The controller may have been stopped during the await. In that case OnStop
                    // has already cleared the tiles and the timer, so nothing more is done.
                    if (StopToken.IsCancellationRequested) return;

                    // A cancelled fetch falls back to an empty model and the failed state. No
                    // timer is restarted on this path.
                    if (result.IsCancelled)
                    {
                        _model = DailyTabModel.Empty;
                        SetQuestsSetupFailed();
                        return;
                    }

                    // The model is replaced before tiles and timer are rebuilt, because both read
                    // _model.
                    _model = result.Result;

                    // Old tiles are removed first, so their Clicked handlers are detached before
                    // the new view models are subscribed.
                    ClearQuestTiles();

                    CreateAndSetupTiles();
                    StartResetTimer();
                }
            }
        }

        /// <summary>
        /// Exactly one branch runs. Completion is checked before loading failure, so a model
        /// flagged both ways shows as completed. Only the last branch creates tiles and sets
        /// _viewModels.
        /// </summary>
        private void CreateAndSetupTiles()
        {
            if (_model.AllQuestsCompleted)
            {
                SetAllQuestsCompleted();
            }
            else if (_model.AllQuestsLoadingFailed)
            {
                SetQuestsSetupFailed();
            }
            else
            {
                CreateQuestTiles();
            }
        }

        private void SetAllQuestsCompleted()
        {
            _view.SetAllQuestsCompleted();
        }

        private void SetQuestsSetupFailed()
        {
            _view.SetQuestsSetupFailed();
        }

        private void StartResetTimer()
        {
            // The countdown targets the model's reset time. With AllQuestsCompleted true it is
            // shown in ResetCompletedQuestsTimerComponent; with false, in ResetTimerComponent.
            var parameters =
                new ResetTimerController.Parameters(
                    _model.ResetTime,
                    _model.AllQuestsCompleted
                        ? _view.ResetCompletedQuestsTimerComponent
                        : _view.ResetTimerComponent);

            // The timer controller is added as a child of this controller, and ClearResetTimer
            // removes it through this controller.
            _resetController = _createControllerCommand.CreateAndAddController<ResetTimerController, ResetTimerController.Parameters>
                (
                    this,
                    parameters
                );
        }


        private void ClearResetTimer()
        {
            this.RemoveIfNotNull(_resetController, true);
            // Nulled so the field refers only to a timer controller that is currently attached.
            _resetController = null;
        }

        private void CreateQuestTiles()
        {
            // One view model per loaded tile model, in the same order; each one's click is routed
            // to OnTileClicked.
            _viewModels = _model.LoadedDailyTileModels.SelectArray(DailyQuestTileViewModel.CreateFromTileModel);
            _viewModels.ForEach(x => x.Clicked += OnTileClicked);

            var model = new DailyQuestTilesTableModel(_viewModels);

            _view.SetupTableComponent(model);
        }

        private void ClearQuestTiles()
        {
            // Null-conditional because no tiles exist in the completed or failed state; the view's
            // table removal still runs either way.
            _viewModels?.ForEach(x => x.Clicked -= OnTileClicked);
            _viewModels = null;

            _view.RemoveTableComponent();
        }

        private void OnTileClicked(DailyQuestTileViewModel viewModel)
        {
            // Clicks on non-clickable tiles are ignored. Clickable tiles send their game link
            // action upward as a bubbling event, for an ancestor controller to handle.
            if (viewModel.IsClickable)
            {
                DispatchBubblingEvent(new HandleGameLinkRequestEvent(viewModel.GameLinkAction));
            }
        }
    }
}
