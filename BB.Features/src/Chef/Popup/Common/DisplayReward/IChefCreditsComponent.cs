/*
 * Shows a credits reward amount, given as a long.
 */
namespace BB.Features.Chef.Popup.Common.DisplayReward
{
	internal interface IChefCreditsComponent
	{
		void SetReward(long creditsAmount);
	}
}
