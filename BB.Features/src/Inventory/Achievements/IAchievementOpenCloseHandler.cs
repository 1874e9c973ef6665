/*
 * Declares a handler that receives the data model, all achievement view models and the selected
 * one.
 */
using BB.Features.Inventory.Achievements.Models;
using Monosyne.MVC;

namespace BB.Features.Inventory.Achievements
{
	public interface IAchievementOpenCloseHandler
	{
		public void Handle(IDataModel model, AchievementViewModelBase[] viewModels, AchievementViewModelBase selectedViewModel);
	}
}
