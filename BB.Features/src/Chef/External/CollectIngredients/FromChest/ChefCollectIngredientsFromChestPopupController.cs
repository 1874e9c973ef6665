/*
 * Runs the popup that shows the ingredients a chef gets from chests. CreatePopupAsync loads the
 * chef's popup config, has the factory build the popup from the model and that config, keeps the
 * popup on success and makes a cancellation source linked to StopToken. The full show runs a child
 * ChefShowChestsController, then shows tips and moves the button container to its start; the fast
 * show runs only that child, in fast mode. Both show paths read _popup and _popupConfig, which
 * only CreatePopupAsync sets, so it has to run first. Analytics notices mark the start, finish and
 * continue click of the chest flow.
 */
using BB.Commands;
using BB.Controllers;
using Core;
using Ioc;
using Monosyne;
using Monosyne.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Feed;
using BB.Features.Infra.Coordinators;
using BB.Features.Rewards;
using BB.Features.Models.Rewards;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Chef.Infrastructure;
using BB.Features.ResourceConfig;
using BB.Utils;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefCollectIngredientsFromChestPopupController : ChefCollectIngredientsPopupControllerBase<ChefCollectIngredientsFromChestPopupModel>
    {
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IRewardsManager _rewardsManager;
        private readonly IChefCollectIngredientsPopupFactory _chefCollectIngredientsPopupFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ChefCollectIngredientsFromChestPopupModel _model;
        
        /// <summary>
        /// Linked to StopToken; it is made after the popup is created and disposed in OnDispose.
        /// </summary>
        private RepeatableLinkedCancellationTokenSource _openChestCancellationTokenSource;
        private IChefCollectIngredientsFromChestPopup _popup;
        private ChefCollectIngredientsFromChestPopupConfig _popupConfig;
        
        public ChefCollectIngredientsFromChestPopupController(ChefCollectIngredientsPopupControllerParameters<ChefCollectIngredientsFromChestPopupModel> parameters,
            IFeedpostSharingCommand feedpostSharingCommand,
            IShowPopupCommand showPopupCommand,
            IChefAnalytics chefAnalytics,
            IMusicCoordinator musicCoordinator,
            IChefTipViewFactory chefTipViewFactory,
            IRewardsManager rewardsManager,
            IChefCollectIngredientsPopupFactory chefCollectIngredientsPopupFactory,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IResourceConfigLoader resourceConfigLoader,
            ICreateControllerCommand createControllerCommand)
            : base(parameters, feedpostSharingCommand, showPopupCommand, musicCoordinator, chefTipViewFactory, chefAnalytics)
        {
            _model = parameters.Model;
            _chefAnalytics = chefAnalytics;
            _rewardsManager = rewardsManager;
            _chefCollectIngredientsPopupFactory = chefCollectIngredientsPopupFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _resourceConfigLoader = resourceConfigLoader;
            _createControllerCommand = createControllerCommand;
        }

        protected override async Task<IOperationResult<IChefCollectIngredientsPopupBase>> CreatePopupAsync()
        {
            var configPath = _chefResourcesPathResolver.GetCollectIngredientsFromChestPopupConfigPath(_model.ChefId);
            // The config load is awaited before the popup is built because the chest switch
            // interval comes from this config. A failed load falls back to the default config,
            // because ShowChestsAsync reads SwitchIntervalMs from it without a null check.
            _popupConfig = await _resourceConfigLoader.GetConfigOrDefaultAsync(configPath, ChefCollectIngredientsFromChestPopupConfig.Default, StopToken);
            // The controller can be disposed while the config loads; it then returns a bare result
            // and builds no popup.
            if (IsControllerDead)
            {
                return new OperationResult<IChefCollectIngredientsPopupBase>();
            }
            var createResult = await _chefCollectIngredientsPopupFactory.CreateCollectFromChestPopupAsync(_model, _popupConfig, NeedShowFast, ViewContext, StopToken);

            // Only a completed result keeps the popup; otherwise _popup stays null, yet the token
            // source is still made and the result is passed back as is.
            if (createResult.IsCompleted)
            {
                _popup = createResult.Result;
            }

            _openChestCancellationTokenSource = new RepeatableLinkedCancellationTokenSource(StopToken);

            return createResult;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // DisposeIfNotNull, as the source does not exist if CreatePopupAsync returned early or
            // never ran.
            _openChestCancellationTokenSource.DisposeIfNotNull();
            _popup = null;
        }

        protected override IDisposable WrapShowPopupWithAnalytics()
        {
            _chefAnalytics.SendChefFlowNotice(_model.ChefId, ChefFlow.GettingIngredientsFromChest, ChefFlowAction.Started);
            // Disposing the returned object sends Finished, so the Started and Finished notices
            // wrap the whole popup showing.
            return new DisposableSource(() => { _chefAnalytics.SendChefFlowNotice(_model.ChefId, ChefFlow.GettingIngredientsFromChest, ChefFlowAction.Finished); });
        }

        protected override void SendContinueButtonClickedAnalytics()
        {
            // The tutorial click event goes out only while a ChefFirstTutorialReward reward is
            // listed; the ButtonClicked notice below is sent either way.
            if (_rewardsManager.List(RewardEvent.ChefFirstTutorialReward).Any())
            {
                _chefAnalytics.SendTutorialIngredientsCollectClicked(_model.ChefId);
            }

            _chefAnalytics.SendChefFlowNotice(_model.ChefId, ChefFlow.GettingIngredientsFromChest, ChefFlowAction.ButtonClicked);
        }

        protected override Task ShowAsync()
        {
            return ShowWithSummaryAsync();
        }

        protected override Task ShowFastAsync()
        {
            return ShowChestsAsync(true);
        }

        private async Task ShowWithSummaryAsync()
        {
            await ShowChestsAsync();
            // The await can outlast the controller, and OnDispose nulls _popup, so stop here
            // before touching it.
            if (IsControllerDead)
            {
                return;
            }
            _popup.ShowTips();
            await _popup.ButtonContainerToStartAsync();
        }

        private Task<OperationResult<Unit>> ShowChestsAsync(bool isFastShowing = false)
        {
            // The child gets the model, the popup, the fast flag and the switch interval from the
            // loaded config.
            var controllerParameters = new ChefShowChestsController<ChefChestsGroupModel>.Parameters(_model, _popup, isFastShowing, _popupConfig.SwitchIntervalMs);
            return ViewContext.ExecuteInChildAsync(vc =>
            {
                // The child is added with this controller as parent inside a child view context,
                // and the returned task carries its result.
                return _createControllerCommand.CreateAndAddControllerAsync<ChefShowChestsController<ChefChestsGroupModel>, ChefShowChestsController<ChefChestsGroupModel>.Parameters, Unit>(this, controllerParameters, null, null, vc);
            });
        }
    }
}
