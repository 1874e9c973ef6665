/*
 * Acts on tip results on the garden page. Only an open-dish result does anything: it sets the dish
 * as the session's current dish with a deeplink source and navigates to the kitchen page. Other
 * results and the token are ignored, and the returned task is already complete.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.External.Tips.Infrastructure.Results;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Tips.Infrastructure
{
	internal class ChefGardenPageTipResultHandler : IChefTipResultHandler
	{
		private readonly IChefNavigationService _navigationService;
		private readonly ChefSession _chefSession;
		
		public ChefGardenPageTipResultHandler(IChefNavigationService navigationService, ChefSession chefSession)
		{
			_navigationService = navigationService;
			_chefSession = chefSession;
		}
		
		public Task HandleAsync(ControllerBase controller, ContainerNode canvas, ChefTipControllerResultBase result, System.Threading.CancellationToken token)
		{
			if (result is ChefTipControllerOpenDishResult dishResult)
			{
				OpenDish(dishResult.DishId);	
			}
			return Task.CompletedTask;
		}

		private void OpenDish(int dishId)
		{
			// An unknown dish id or a dish in a locked category is ignored, and no navigation
			// happens.
			if (!_chefSession.Restaurant.AllDishes.TryGetValue(dishId, out var dishModel))
			{
				return;
			}
    
			if (dishModel.Category.IsLocked)
    		{
				return;
    		}
			
			_chefSession.CurrentDish = dishModel;
			_chefSession.DishSource = ChefDishOpenSource.Deeplink;
			_navigationService.NavigateToPage(ChefPage.Kitchen);
		}
	}
}
