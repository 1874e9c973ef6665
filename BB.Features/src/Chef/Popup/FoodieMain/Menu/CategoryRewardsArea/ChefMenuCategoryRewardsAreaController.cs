/*
 * Shows the reward area for the current category: the total tier points on offer, and how many of
 * its dishes were cooked out of the category's dish count. The values are read from the chef
 * session on each start, just before the view is added to the canvas.
 */
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;

namespace BB.Features.Chef.Popup.FoodieMain.Menu.CategoryRewardsArea
{
	internal class ChefMenuCategoryRewardsAreaController : ControllerBase
	{
		private readonly ChefSession _chefSession;
		private readonly IMainPageViewFactory _mainPageViewFactory;
		
		private IChefMenuCategoryRewardsAreaView _rewardsAreaView;

		public ChefMenuCategoryRewardsAreaController(IMainPageViewFactory mainPageViewFactory, ChefSession chefSession)
		{
			_mainPageViewFactory = mainPageViewFactory;
			_chefSession = chefSession;
		}

		protected override void OnInitialize()
		{
			_rewardsAreaView = _mainPageViewFactory.CreateCategoryRewardsAreaView();
		}

		protected override void OnStart()
		{
			// Only ChefTierPoints rewards are summed. For example, rewards of 50 and 25 tier
			// points plus 100 credits give 75, and a category with no tier point rewards gives 0.
			var tierPointsReward = _chefSession.CurrentCategory.Rewards
				.Where(r => r.Type == Models.Rewards.RewardType.ChefTierPoints)
				.Sum(r => r.Amount);
			
			var dishesWereCooked = _chefSession.CurrentCategory.Dishes.Count(d => d.WasCooked);
			var dishesCount = _chefSession.CurrentCategory.Dishes.Count;
			
			_rewardsAreaView.SetTierReward(tierPointsReward);
			_rewardsAreaView.SetProgress(dishesWereCooked, dishesCount);
			
			Canvas.AddChild(_rewardsAreaView.Content);
		}

		protected override void OnStop()
		{
			_rewardsAreaView.RemoveFromParent();
		}

		protected override void OnDispose()
		{
			_rewardsAreaView.Dispose();
		}
	}
}
