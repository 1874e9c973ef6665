/*
 * Pantry pass benefit version of the collect popup controller. It loads the benefit popup prefab
 * for the chef and, on top of the base setup, passes the benefit's tier to the collect component.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common.PantryPass;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.PantryPass
{
	public class CollectPantryPassBenefitController : CollectPantryPassControllerBase<PantryPassBenefitRewardOptionsModel>
	{
		public CollectPantryPassBenefitController(
			Parameters parameters,
			IShowPopupCommand showPopupCommand,
			IUiFactory uiFactory,
			IChefResourcesPathResolver pathResolver,
			IChefAnalytics chefAnalytics) : base(parameters, showPopupCommand, chefAnalytics)
		{
			_uiFactory = uiFactory;
			_pathResolver = pathResolver;
		}

		protected override ICollectPantryPassPopup CreatePopup()
		{
			// This path has to match the one HandlePantryPassBenefitRewardsCommand downloads
			// before creating this controller.
			var popupPath = _pathResolver.GetCollectPantryPassBenefitPopupPath(ParametersModel.ChefId);
			return _uiFactory.Create<ICollectPantryPassPopup>(popupPath, true);
		}

		protected override void SetupPopup(ICollectPantryPassPopup popup)
		{
			// The base call sets amount and duration, and the tier is added after it.
			base.SetupPopup(popup);
			popup.CollectComponent.SetTier(ParametersModel.Model.TierId);
		}

		private readonly IUiFactory _uiFactory;
		private readonly IChefResourcesPathResolver _pathResolver;
	}
}
