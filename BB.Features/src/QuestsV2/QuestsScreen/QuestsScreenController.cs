/*
 * Drives the quests popup. The view is created in OnInitialize, and the opening tab's controller
 * is then attached as a child before the view is shown as a popup. The controller completes with
 * the popup's result, or cancels if it dies or the popup is cancelled. Tab button clicks swap the
 * single attached tab controller under a spinner overlay. A game link request event from a child
 * closes the popup with a result carrying that link. OnStop removes the click subscriptions made
 * in OnStart, and OnDispose disposes the view.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.QuestsV2.QuestsScreen.Common.Events;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab;
using BB.Features.QuestsV2.QuestsScreen.Tabs.RewardTab;
using BB.Features.QuestsV2.QuestsScreen.Views;
using BB.UI;
using BB.UI.ShowingBehavior;
using Core;

namespace BB.Features.QuestsV2.QuestsScreen
{
    internal class QuestsScreenController : ControllerWithResultBase<QuestsScreenPopupResult>
    {
        private readonly IQuestsScreenViewsFactory _questsScreenViewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IOverlayFactory _overlayFactory;

        /// <summary>
        /// Tab data prepared before the screen opened. Of the two tabs, only the daily tab
        /// controller receives part of it.
        /// </summary>
        private readonly QuestsScreenTabsDataHolder _screenTabsDataHolder;
        private readonly QuestsScreenTab _openTab;
        private IQuestsScreenView _questScreenView;
        /// <summary>
        /// Updated only after a new tab controller has been attached. A failed or cancelled switch
        /// therefore leaves the previous tab recorded as current.
        /// </summary>
        private QuestsScreenTab _currentTab;
        /// <summary>
        /// The one tab controller currently attached as a child. It is removed and replaced on each
        /// successful tab switch.
        /// </summary>
        private ControllerBase _currentTabController;

        public QuestsScreenController(Parameters parameters, IQuestsScreenViewsFactory questsScreenViewsFactory,
            IShowPopupCommand showPopupCommand, ICreateControllerCommand createControllerCommand,
            IOverlayFactory overlayFactory)
        {
            _questsScreenViewsFactory = questsScreenViewsFactory;
            _showPopupCommand = showPopupCommand;
            _createControllerCommand = createControllerCommand;
            _overlayFactory = overlayFactory;

            _screenTabsDataHolder = parameters.DataHolder;
            _openTab = parameters.OpenTab;
        }

        protected override void OnInitialize()
        {
            _questScreenView = _questsScreenViewsFactory.CreateQuestScreenView();
        }

        /// <summary>
        /// The first tab opens before the popup is shown, so its content is already in place when
        /// the popup appears. IsControllerDead is checked after each await because the controller
        /// can be stopped meanwhile.
        /// </summary>
        protected override async void OnStart()
        {
            _questScreenView.DailyTabClicked += OnDailyTabClicked;
            _questScreenView.RewardTabClicked += OnRewardTabClicked;
            await OpenTabAsync(_openTab);
            if (IsControllerDead)
            {
                Cancel();
                return;
            }
            
            // The cast throws InvalidCastException if the view from the factory does not also
            // implement IContentViewWithResult<QuestsScreenPopupResult>.
            var popupShowOperation =
                await _showPopupCommand.ShowPopupAsync((IContentViewWithResult<QuestsScreenPopupResult>)_questScreenView,
                    ViewContext,
                    StopToken,
                    showingBehavior: ShowingBehaviors.DefaultNoTapOutside);

            if (IsControllerDead || popupShowOperation.IsCancelled)
            {
                Cancel();
                return;
            }
            
            // The completed result is either the ClosedByUser result from the close button or the
            // OpenLinkRequested result passed to DoClose in HandleEvent.
            Complete(popupShowOperation.Result);
        }

        protected override void OnStop()
        {
            _questScreenView.DailyTabClicked -= OnDailyTabClicked;
            _questScreenView.RewardTabClicked -= OnRewardTabClicked;
        }

        protected override void OnDispose()
        {
            _questScreenView.Dispose();
        }

        /// <summary>
        /// A game link request closes the popup with a result that carries the link. Returning true
        /// marks the event as handled, so base handling is skipped for it.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is HandleGameLinkRequestEvent handleGameLinkRequestEvent)
            {
                var result = QuestsScreenPopupResult.OpenLinkRequested(handleGameLinkRequestEvent.GameLinkAction);
                CloseQuestsScreen(result);
                return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Button events cannot await, so these handlers are async void and hand the work to
        /// SwitchToTabWithUpdateAsync.
        /// </summary>
        private async void OnRewardTabClicked()
        {
            await SwitchToTabWithUpdateAsync(QuestsScreenTab.Reward);
        }

        private async void OnDailyTabClicked()
        {
            await SwitchToTabWithUpdateAsync(QuestsScreenTab.Daily);
        }

        private async Task SwitchToTabWithUpdateAsync(QuestsScreenTab tab)
        {
            // Clicking the tab that is already open does nothing, and no overlay is shown.
            if (_currentTab == tab) return;

            // The light-fade spinner covers both preparing the old tab and opening the new one,
            // and it is removed when both are done.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithLightFadeOverlay))
            {
                //подготовка контента предыдущей вкладки перед переходом на новую вкладку
                await GetAndPrepareTabContentAsync(_currentTab);

                if (IsControllerDead) return;

                await OpenTabAsync(tab);
            }
        }

        /// <summary>
        /// If creating the new tab controller fails, the recorded tab and the view's tab state stay
        /// unchanged.
        /// </summary>
        private async Task OpenTabAsync(QuestsScreenTab tab)
        {
            var createControllerResult = await CreateAndReplaceControllerAsync(tab);
            if (IsControllerDead || !createControllerResult) return;

            _currentTab = tab;
            _questScreenView.SetTab(tab);
        }

        /// <summary>
        /// The new controller is created before the old one is removed, so a cancelled creation
        /// leaves the old tab attached. RemoveIfNotNull covers the first open, when there is no tab
        /// controller yet.
        /// </summary>
        private async Task<bool> CreateAndReplaceControllerAsync(QuestsScreenTab tab)
        {
            OperationResult<ControllerBase> result;
            if (tab == QuestsScreenTab.Daily)
                result = await CreateDailyTabControllerAsync();
            else
                result = await CreateRewardTabControllerAsync();

            if (IsControllerDead || result.IsCancelled) return false;

            this.RemoveIfNotNull(_currentTabController);
            _currentTabController = result.Result;
            AddController(_currentTabController);
            return true;
        }

        private async Task<OperationResult<ControllerBase>> CreateDailyTabControllerAsync()
        {
            // The daily tab gets its model and the daily component taken from the screen view. The
            // reward tab controller is created without parameters.
            var dailyTabParameters = new DailyQuestsTabController.Parameters(_screenTabsDataHolder.DailyTabModel,
                _questScreenView.DailyTabComponent);
            var dailyControllerResult =
                await _createControllerCommand.CreateControllerAsync<DailyQuestsTabController,
                    DailyQuestsTabController.Parameters>(dailyTabParameters, viewContext: ViewContext,
                    cancellationToken: StopToken);

            // Both typed results are converted to OperationResult<ControllerBase>, so the two
            // branches of CreateAndReplaceControllerAsync share one type.
            return dailyControllerResult.IsCancelled
                ? new OperationResult<ControllerBase>()
                : new OperationResult<ControllerBase>(dailyControllerResult.Result);
        }

        private async Task<OperationResult<ControllerBase>> CreateRewardTabControllerAsync()
        {
            var rewardControllerResult = await _createControllerCommand.
                CreateControllerAsync<RewardsTabController>(viewContext: ViewContext, cancellationToken: StopToken);

            return rewardControllerResult.IsCancelled
                ? new OperationResult<ControllerBase>()
                : new OperationResult<ControllerBase>(rewardControllerResult.Result);
        }

        /// <summary>
        /// Returns a completed task for Daily and Reward. Any other tab value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private Task GetAndPrepareTabContentAsync(QuestsScreenTab currentTab)
        {
            switch (currentTab)
            {
                case QuestsScreenTab.Daily:
                case QuestsScreenTab.Reward:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(currentTab), currentTab, null);
            }

            return Task.CompletedTask;
        }

        private void CloseQuestsScreen(QuestsScreenPopupResult result)
        {
            _questScreenView.DoClose(result);
        }

        /// <summary>
        /// Carries the preloaded tab data and the tab to open first from the bootstrapper into the
        /// controller's constructor.
        /// </summary>
        public class Parameters
        {
            public readonly QuestsScreenTabsDataHolder DataHolder;
            public readonly QuestsScreenTab OpenTab;

            public Parameters(QuestsScreenTabsDataHolder dataHolder, QuestsScreenTab openTab)
            {
                DataHolder = dataHolder;
                OpenTab = openTab;
            }
        }
    }
}
