/*
 * Unlocked-tab tooltip with separate show methods for bonus rooms and seasonal rooms, each given a
 * ContainerNode placeholder.
 */
using BB.Assets;
using BB.Controllers;
using BB.UI.Controls;
using Monosyne.Scene.V3;

namespace BB.Features.GradualUnlock.FeaturedDocks.Views
{
	public interface ITabUnlockedTooltip : ITooltip, IContentView
	{
		void ShowBonusRooms(ContainerNode placeholder);

		void ShowSeasonalRooms(ContainerNode placeholder);
	}
}
