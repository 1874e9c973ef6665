/*
 * Garden page variant of the tip controller for a dish tip. Its view comes from the tip view
 * factory with the GardenPage owner and the controller's stop token, and it sends no impression. A
 * button click hides the tip with an open-dish result carrying the chef and dish ids, which the
 * garden page result handler turns into opening that dish.
 */
using System.Threading.Tasks;
using BB.Features.Chef.External.Tips.Common;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.Tips.Infrastructure.Results;
using BB.Features.Chef.External.Tips.Models;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Tips
{
	internal class ChefGardenPageDishTipController : ChefTipController
	{
		private readonly ChefDishExternalTipModel _tipModel;
		private readonly IChefTipViewFactory _chefTipViewFactory;
		
		public ChefGardenPageDishTipController(
			ChefDishExternalTipModel tipModel,
			IChefTipsEventsProducer tipsEventsProducer,
			IChefTipViewFactory chefTipViewFactory) 
			: base(tipModel, tipsEventsProducer)
		{
			_tipModel = tipModel;
			_chefTipViewFactory = chefTipViewFactory;
		}

		protected override void SendImpression() { }

		protected override void OnButtonClicked()
		{
			Hide(new ChefTipControllerOpenDishResult(_tipModel.ChefId, _tipModel.Dish.Id));
		}
		
		protected override Task<OperationResult<IChefTipView>> CreateTipViewAsync()
		{
			return _chefTipViewFactory.CreateAsync(_tipModel, ChefTipOwner.GardenPage, StopToken);
		}
	}
}
