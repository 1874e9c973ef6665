/*
 * Standard pantry pass version of the collect popup controller. It only picks the per-chef popup
 * path and leaves setup, showing and result handling to the base class.
 */
using BB.Assets;
using BB.Commands;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Models.Rewards;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.PantryPass
{
	public class CollectPantryPassController : CollectPantryPassControllerBase<PantryPassRewardOptionsModel>
	{
		public CollectPantryPassController(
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
			// The popup comes from the chef's regular pantry pass popup path, not the benefit
			// path.
			var popupPath = _pathResolver.GetCollectPantryPassPopupPath(ParametersModel.ChefId);
			return _uiFactory.Create<ICollectPantryPassPopup>(popupPath, true);
		}

		private readonly IUiFactory _uiFactory;
		private readonly IChefResourcesPathResolver _pathResolver;
	}
}
