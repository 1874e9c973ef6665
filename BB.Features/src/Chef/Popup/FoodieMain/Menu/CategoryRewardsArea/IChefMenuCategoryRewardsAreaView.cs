/*
 * A menu category's rewards area, showing a tier reward amount and progress as a current value out
 * of a maximum.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.FoodieMain.Menu.CategoryRewardsArea
{
	internal interface IChefMenuCategoryRewardsAreaView : IContentView, IDisposableOwner
	{
		void SetTierReward(long amount);
		void SetProgress(int currentProgress, int maxProgress);
	}
}
