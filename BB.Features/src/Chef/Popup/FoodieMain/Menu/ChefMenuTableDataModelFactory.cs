/*
 * Builds the menu table model from the current category in the chef session. Each dish becomes a
 * view model that carries its small image path, its name, its summed credits and tier points, and
 * a selected flag.
 */
using System.Linq;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.FoodieMain.Menu.Item;
using BB.Features.Infra;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Chef.Popup.FoodieMain.Menu
{
	internal class ChefMenuTableDataModelFactory : IChefMenuTableDataModelFactory
	{
		private readonly ChefSession _chefSession;
		private readonly IChefResourcesPathResolver _pathResolver;

		public ChefMenuTableDataModelFactory(ChefSession chefSession, IChefResourcesPathResolver pathResolver)
		{
			_chefSession = chefSession;
			_pathResolver = pathResolver;
		}

		public Monosyne.MVC.AbstractTableModel Create()
		{
			var dishes = _chefSession.CurrentCategory.Dishes.SelectArray(CreateDish);
			// All dishes go in one row, so four dishes give a 1 by 4 table and an empty category
			// gives zero cells.
			return new TableModel<ChefMenuDishViewModel>(rowsCount: 1, dishes.Length, dishes);
		}

		private ChefMenuDishViewModel CreateDish(Domain.Models.DishModel dishModel)
		{
			var creditsAmount = dishModel.Rewards
				.Where(r => r.Type == Models.Rewards.RewardType.Credits)
				.Sum(r => r.Amount);
			var tierPointsAmount = dishModel.Rewards
				.Where(r => r.Type == Models.Rewards.RewardType.ChefTierPoints)
				.Sum(r => r.Amount);
			
			var viewModel = new ChefMenuDishViewModel(imagePath: _pathResolver.GetDishImagePath(_chefSession.Id, dishModel.Id, ChefResourceSize.Small),
				name: dishModel.Name,
				creditsAmount: creditsAmount,
				tierPointsAmount: tierPointsAmount);

			// Only the dish whose Id equals the session's current dish is marked selected; when
			// there is no current dish, the left side is null.
			viewModel.Selected = _chefSession.CurrentDish?.Id == dishModel.Id;
			
			return viewModel;
		}
	}
}
