/*
 * Controller for the not-from-chest new-ingredients popup; it supplies the steps that the shared
 * base controller leaves to subclasses. It resolves the popup path and the ingredient template
 * path from the chef id in its parameters. It creates one ingredient template per ingredient in
 * the model and then hands the model to the popup. Analytics notices mark the flow's start, its
 * finish and the continue-button click. The showing behavior is the base one with scaling added.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Features.Chef.Common;
using BB.Features.Chef.External.NewIngredients.Common;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Feed;
using BB.Features.Infra.Coordinators;
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Utils;

namespace BB.Features.Chef.External.NewIngredients.NotFromChest
{
    internal class ChefNewIngredientsPopupController :
        ChefNewIngredientsPopupControllerBase<IChefNewIngredientsPopup, ChefNewIngredientsPopupModel>
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        /// <summary>
        /// Kept so ChefId can be read for path lookups and analytics.
        /// </summary>
        private readonly ChefNewIngredientsPopupControllerParameters<ChefNewIngredientsPopupModel> _parameters;
        private readonly IChefAnalytics _chefAnalytics;

        public ChefNewIngredientsPopupController(IUiFactory uiFactory,
            ChefNewIngredientsPopupControllerParameters<ChefNewIngredientsPopupModel> parameters,
            IShowPopupCommand showPopupCommand,
            IFeedpostSharingCommand feedpostSharingCommand,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IMusicCoordinator musicCoordinator,
            IChefAnalytics chefAnalytics,
            Tips.Infrastructure.IChefTipViewFactory chefTipViewFactory,
            LoadStatistic.IChefCollectIngredientsPopupStatisticsManager loadStatisticsManager) :
            base(parameters, feedpostSharingCommand, showPopupCommand, musicCoordinator, chefTipViewFactory, chefAnalytics, loadStatisticsManager)
        {
            _uiFactory = uiFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _parameters = parameters;
            _chefAnalytics = chefAnalytics;
        }

        protected override IChefNewIngredientsPopup CreatePopup()
        {
            var popupPath =
                _chefResourcesPathResolver.GetNewIngredientsPopupPath(_parameters.ChefId,
                    ChefNewIngredientsPopupType.NotFromChest);
            return _uiFactory.Create<IChefNewIngredientsPopup>(popupPath, true);
        }

        protected override void CreateIngredientTemplates()
        {
            var templatePath =
                _chefResourcesPathResolver.GetIngredientTemplatePath(_parameters.ChefId,
                    ChefIngredientTemplateType.NewIngredientsPopup);

            // The template count equals the model's ingredient count, which is the same list the
            // popup receives in Setup and shows.
            Popup.CreateIngredientTemplates(templatePath, Model.Ingredients.Count);
        }

        protected override Task SetupPopupAsync()
        {
            Popup.Setup(Model);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sends Started at once and Finished when the returned handle is disposed, so the caller
        /// decides when the flow counts as finished.
        /// </summary>
        protected override IDisposable WrapShowPopupWithAnalytics()
        {
            _chefAnalytics.SendChefFlowNotice(_parameters.ChefId, ChefFlow.GettingNewIngredients,
                ChefFlowAction.Started);

            return new DisposableSource(() => _chefAnalytics.SendChefFlowNotice(_parameters.ChefId,
                ChefFlow.GettingNewIngredients, ChefFlowAction.Finished));
        }

        protected override void SendContinueButtonClickedAnalytics()
        {
            _chefAnalytics.SendChefFlowNotice(_parameters.ChefId, ChefFlow.GettingNewIngredients,
                ChefFlowAction.ButtonClicked);
        }
        
        protected override ChefGenericShowingBehavior GetShowingBehavior()
        {
            var behavior = base.GetShowingBehavior();
            // The Scalable flag is combined with OR so the base options stay set; the scalable
            // settings values are passed as given.
            behavior.ShowOptions |= UI.ShowingBehavior.ShowingBehaviorOptions.Scalable;
            behavior.ScalableSettings = new ScalableSettings(0.75f, 1f, 4f / 3, 1.7786666f);
            return behavior;
        }
    }
}
