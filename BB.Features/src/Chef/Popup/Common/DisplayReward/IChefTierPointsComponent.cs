/*
 * Shows a tier points reward amount or hides it.
 */
namespace BB.Features.Chef.Popup.Common.DisplayReward
{
	internal interface IChefTierPointsComponent
	{
		void ShowReward(long pointsAmount);
		void HideReward();
	}
}
