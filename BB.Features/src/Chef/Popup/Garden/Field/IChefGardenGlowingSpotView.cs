/*
 * Garden spot view whose highlighting can be turned on and off.
 */
namespace BB.Features.Chef.Popup.Garden.Field
{
	internal interface IChefGardenGlowingSpotView
	{
		void TurnHighlightingOn();
		void TurnHighlightingOff();
	}
}
