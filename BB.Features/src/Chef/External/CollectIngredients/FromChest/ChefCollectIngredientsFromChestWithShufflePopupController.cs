/*
 * Runs the collect-from-chest popup for a chef when ingredient shuffles are available.
 * CreatePopupAsync loads a per-chef popup config, falling back to a default, and then builds the
 * popup. ShowAsync runs a child chest-showing controller and then a shuffle summary controller,
 * while ShowFastAsync runs only the chest controller in fast mode. Both show paths read the popup
 * and config that CreatePopupAsync stores, so it must finish first. Pressing continue while
 * shuffles remain asks for confirmation and reports the answer to analytics before the base
 * continue logic runs.
 */
namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Assets.Download;
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.Chef.External.CollectIngredients.Common;
    using BB.Features.Chef.External.Tips.Infrastructure;
    using BB.Features.Chef.Infrastructure;
    using BB.Features.Chef.Infrastructure.Analytics;
    using BB.Features.Chef.Popup.Common.Events;
    using BB.Features.Feed;
    using BB.Features.Infra.Coordinators;
    using BB.Features.ResourceConfig;
    using BB.Features.Rewards;
    using BB.MonosyneExt;
    using BB.Utils;

    using Core;

    using Monosyne;
    using Monosyne.Scene.V3;
    using Monosyne.Utils;

    internal class ChefCollectIngredientsFromChestWithShufflePopupController : ChefCollectIngredientsPopupControllerBase<ChefCollectIngredientsFromChestWithShufflePopupModel>
    {
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IShowShuffleConfirmationPopupCommand _showShuffleConfirmationPopupCommand;
        private readonly ChefIngredientShufflesModel _shufflesModel;
        private readonly IRewardsManager _rewardsManager;
        private readonly IChefCollectIngredientsPopupFactory _chefCollectIngredientsPopupFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly ICreateControllerCommand _createControllerCommand;

        private readonly ChefCollectIngredientsFromChestWithShufflePopupModel _model;

        /// <summary>
        /// Created in CreatePopupAsync and linked to StopToken, so stopping the controller also
        /// cancels it. It is disposed in OnDispose.
        /// </summary>
        private RepeatableLinkedCancellationTokenSource _openChestCancellationTokenSource;
        private IChefCollectIngredientsFromChestWithShufflePopup _popup;
        /// <summary>
        /// Set in CreatePopupAsync; ShowChestsAsync reads its SwitchIntervalMs as the interval
        /// passed to the chest controller.
        /// </summary>
        private ChefCollectIngredientsFromChestPopupConfig _popupConfig;

        public ChefCollectIngredientsFromChestWithShufflePopupController(
            ChefCollectIngredientsPopupControllerParameters<ChefCollectIngredientsFromChestWithShufflePopupModel> parameters,
            IFeedpostSharingCommand feedpostSharingCommand,
            IShowPopupCommand showPopupCommand,
            IChefAnalytics chefAnalytics,
            IMusicCoordinator musicCoordinator,
            IChefTipViewFactory chefTipViewFactory,
            IShowShuffleConfirmationPopupCommand showShuffleConfirmationPopupCommand,
            IRewardsManager rewardsManager,
            IChefCollectIngredientsPopupFactory chefCollectIngredientsPopupFactory,
            IResourceConfigLoader resourceConfigLoader,
            IChefResourcesPathResolver chefResourcesPathResolver,
            ICreateControllerCommand createControllerCommand)
            : base(parameters, feedpostSharingCommand, showPopupCommand, musicCoordinator, chefTipViewFactory, chefAnalytics)
        {
            _model = parameters.Model;
            _chefAnalytics = chefAnalytics;
            _showShuffleConfirmationPopupCommand = showShuffleConfirmationPopupCommand;
            _rewardsManager = rewardsManager;
            _chefCollectIngredientsPopupFactory = chefCollectIngredientsPopupFactory;
            _resourceConfigLoader = resourceConfigLoader;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _createControllerCommand = createControllerCommand;

            // Keeps the shuffle state so the auto-close, continue and analytics logic can all read
            // the same counters.
            _shufflesModel = Model.ShufflesModel;
        }

        /// <summary>
        /// The popup closes itself only when the base rule allows it and no shuffles are left, so
        /// the player gets to spend remaining shuffles first.
        /// </summary>
        protected override bool NeedAutoClose => base.NeedAutoClose && !_shufflesModel.HasShuffles;

        protected override void OnDispose()
        {
            base.OnDispose();

            // Called through DisposeIfNotNull because the source exists only once CreatePopupAsync
            // has reached that step.
            _openChestCancellationTokenSource.DisposeIfNotNull();
            _popup = null;
        }

        protected override async Task<IOperationResult<IChefCollectIngredientsPopupBase>> CreatePopupAsync()
        {
            string path = _chefResourcesPathResolver.GetCollectIngredientsFromChestPopupConfigPath(_model.ChefId);
            // Uses the default config when none is found at the chef-specific path, so later code
            // can read _popupConfig without a null check.
            _popupConfig = await _resourceConfigLoader.GetConfigOrDefaultAsync(path, ChefCollectIngredientsFromChestPopupConfig.Default, StopToken);

            // The controller can die while the config loads. Returning a result that is not
            // completed stops popup creation.
            if (IsControllerDead)
            {
                return new OperationResult<IChefCollectIngredientsPopupBase>();
            }

            IOperationResult<IChefCollectIngredientsFromChestWithShufflePopup> popupResult = await _chefCollectIngredientsPopupFactory
                .CreateCollectFromChestWithShufflePopupAsync(_model, _popupConfig, ViewContext, StopToken);

            // _popup is kept only on success. Otherwise it stays null, while the failed result
            // still goes back to the base class.
            if (popupResult.IsCompleted)
            {
                _popup = popupResult.Result;
            }

            _openChestCancellationTokenSource = new RepeatableLinkedCancellationTokenSource(StopToken);

            return popupResult;
        }

        protected override IDisposable WrapShowPopupWithAnalytics()
        {
            _chefAnalytics.SendChefFlowNotice(_model.ChefId, ChefFlow.GettingIngredientsFromChest, ChefFlowAction.Started);
            // Started is sent now and Finished is sent when the base class disposes the returned
            // object, which brackets the whole time the popup is shown.
            return new DisposableSource(() => _chefAnalytics.SendChefFlowNotice(_model.ChefId, ChefFlow.GettingIngredientsFromChest, ChefFlowAction.Finished));
        }

        protected override void SendContinueButtonClickedAnalytics()
        {
            // The tutorial click event is also sent if the rewards manager lists any
            // ChefFirstTutorialReward reward; the flow notice below is sent in every case.
            bool isFirstHook = _rewardsManager.List(Features.Models.Rewards.RewardEvent.ChefFirstTutorialReward).Any();
            if (isFirstHook)
            {
                _chefAnalytics.SendTutorialIngredientsCollectClicked(_model.ChefId);
            }

            _chefAnalytics.SendChefFlowNotice(_model.ChefId, ChefFlow.GettingIngredientsFromChest, ChefFlowAction.ButtonClicked);
        }

        protected override async void OnContinueButtonClicked(bool needToShare)
        {
            // Covers the case where shuffles were granted and all of them were used, for example
            // LeftAmount 0 and TotalAmount 3.
            if (_shufflesModel.LeftAmount == 0 && _shufflesModel.TotalAmount != 0)
            {
                _chefAnalytics.SendShuffleDoneShufflingClicked(_model.ChefId);
            }

            if (_shufflesModel.HasShuffles)
            {
                _chefAnalytics.SendShuffleDoneShufflingClicked(_model.ChefId);

                // The player has to confirm leaving with unused shuffles. The awaited result is
                // true when they confirm.
                bool result = await ShowConfirmationPopupAsync(_shufflesModel);

                // The controller may be disposed while the confirmation is open, so nothing else
                // runs after that.
                if (IsControllerDead)
                {
                    return;
                }

                SendAreYouSureAnalytics(result);

                // A declined confirmation keeps the popup open so the player can keep shuffling.
                if (!result)
                {
                    return;
                }
            }

            // Reached when no shuffles remain or the player confirmed.
            base.OnContinueButtonClicked(needToShare);
        }

        protected override Task ShowAsync()
        {
            return ShowWithSummaryAsync();
        }

        protected override Task ShowFastAsync()
        {
            // The fast path shows the chests with the fast flag and skips the shuffle summary
            // step.
            return ShowChestsAsync(true);
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case ChefUnderMaintenanceEvent _:
                case ChefIsClosedEvent _:
                    // A chef going into maintenance or closing shuts the popup at once, and the
                    // event counts as handled.
                    _popup.DoClose(Unit.Nothing);
                    return true;
                default:
                    return base.HandleEvent(e);
            }
        }

        private void SendAreYouSureAnalytics(bool isConfirmed)
        {
            switch (isConfirmed)
            {
                case true when _shufflesModel.LeftAmount == _shufflesModel.TotalAmount:
                    _chefAnalytics.SendShuffleDidntUseAnyShufflesImSureClicked(_model.ChefId);
                    break;
                case true:
                    _chefAnalytics.SendShuffleDidntUseSomeShufflesImSureClicked(_model.ChefId);
                    break;
                case false when _shufflesModel.LeftAmount == _shufflesModel.TotalAmount:
                    _chefAnalytics.SendShuffleDidntUseAnyShufflesCloseButtonClicked(_model.ChefId);
                    break;
                default:
                    _chefAnalytics.SendShuffleDidntUseSomeShufflesCloseButtonClicked(_model.ChefId);
                    break;
            }
        }

        private async Task<bool> ShowConfirmationPopupAsync(ChefIngredientShufflesModel shufflesModel)
        {
            // The child view context is disposed only after the awaited confirmation finishes, so
            // the confirmation popup lives inside it for its whole lifetime.
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                return await _showShuffleConfirmationPopupCommand.ExecuteAsync(_model.ChefId, shufflesModel, childViewContext, StopToken);
            }
        }

        private async Task ShowWithSummaryAsync()
        {
            // The chest reveal must finish before the shuffle summary starts, and the summary is
            // skipped if the controller died meanwhile.
            await ShowChestsAsync();

            if (IsControllerDead)
            {
                return;
            }

            await ShuffleAsync();
        }

        private Task<OperationResult<Unit>> ShowChestsAsync(bool isFastShowing = false)
        {
            // Builds the child controller from the popup and config that CreatePopupAsync stored.
            var parameters = new ChefShowChestsController<ChefChestsGroupWithShuffleModel>.Parameters(
                _model,
                _popup,
                isFastShowing,
                _popupConfig.SwitchIntervalMs);

            // Runs the child controller in a child view context and completes when that controller
            // returns its result.
            return ViewContext.ExecuteInChildAsync(
                vc => _createControllerCommand.CreateAndAddControllerAsync<ChefShowChestsController<ChefChestsGroupWithShuffleModel>, ChefShowChestsController<ChefChestsGroupWithShuffleModel>.Parameters, Unit>(
                    this,
                    parameters,
                    viewContext: vc));
        }

        private Task<OperationResult<Unit>> ShuffleAsync()
        {
            // Passes ShowTip as a callback so the summary controller can show the chef tip through
            // this controller.
            var parameters = new ChefShufflesSummaryController.Parameters(_popup, _model, ShowTip);

            return ViewContext.ExecuteInChildAsync(
                vc => _createControllerCommand.CreateAndAddControllerAsync<ChefShufflesSummaryController, ChefShufflesSummaryController.Parameters, Unit>(
                    this,
                    parameters,
                    viewContext: vc));
        }
    }
}
