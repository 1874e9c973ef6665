/*
 * Drives the collected-ingredients popup flow for one model. CreatePopupAsync gets the popup from
 * the factory and keeps it, and the show overrides delegate to that popup. The analytics overrides
 * report the start, button click and finish of the GettingIngredients flow under the model's chef
 * id. ShowAsync and ShowFastAsync both rely on the popup stored by CreatePopupAsync, so creation
 * has to complete before either is called.
 */
using BB.Commands;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Feed;
using BB.Features.Infra.Coordinators;
using Core;
using Monosyne.Utils;
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.CollectIngredients.NotFromChest 
{
    internal class ChefCollectIngredientsPopupController :
        ChefCollectIngredientsPopupControllerBase<ChefCollectIngredientsPopupModel> 
    {
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefCollectIngredientsPopupFactory _chefCollectIngredientsPopupFactory;
        private readonly ChefCollectIngredientsPopupModel _model;
        
        private IChefCollectIngredientsPopup _popup;

        public ChefCollectIngredientsPopupController(
            ChefCollectIngredientsPopupControllerParameters<ChefCollectIngredientsPopupModel> 
                parameters,
            IShowPopupCommand showPopupCommand,
            IFeedpostSharingCommand feedpostSharingCommand,
            IMusicCoordinator musicCoordinator,
            IChefAnalytics chefAnalytics,
            IChefTipViewFactory chefTipViewFactory,
            IChefCollectIngredientsPopupFactory chefCollectIngredientsPopupFactory) : 
            base(parameters, feedpostSharingCommand, showPopupCommand, musicCoordinator, 
                chefTipViewFactory, chefAnalytics)
        {
            _model = parameters.Model;
            _chefAnalytics = chefAnalytics;
            _chefCollectIngredientsPopupFactory = chefCollectIngredientsPopupFactory;
        }

        protected override async Task<IOperationResult<IChefCollectIngredientsPopupBase>> 
            CreatePopupAsync() 
        {
            // The factory receives the model, view context and stop token. The result goes back to
            // the base whether or not it completed, but _popup is only kept when it did.
            var result = await 
                _chefCollectIngredientsPopupFactory.CreateCollectPopupAsync(_model, ViewContext, StopToken);
            
            if (result.IsCompleted)
                _popup = result.Result;
            
            return result;
        }

        protected override IDisposable WrapShowPopupWithAnalytics()
        {
            // Started is sent as soon as this is called, while Finished waits until the caller
            // disposes the returned object, so the pair brackets whatever the caller wraps.
            _chefAnalytics.SendChefFlowNotice(_model.ChefId, 
                ChefFlow.GettingIngredients, 
                ChefFlowAction.Started);
            
            return new DisposableSource(() => _chefAnalytics
                .SendChefFlowNotice(_model.ChefId, 
                    ChefFlow.GettingIngredients, 
                    ChefFlowAction.Finished));     
        }

        protected override void SendContinueButtonClickedAnalytics()
        {
            _chefAnalytics.SendChefFlowNotice(_model.ChefId, 
                ChefFlow.GettingIngredients, 
                ChefFlowAction.ButtonClicked);
        }

        protected override Task ShowAsync()
        {
            return _popup.ShowAsync();
        }

        protected override Task ShowFastAsync()
        {
            // No separate fast path exists here; a fast show plays the same full popup show.
            return ShowAsync();
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The popup reference is only cleared after base cleanup; it is not disposed here.
            _popup = null;
        }
    }
}
