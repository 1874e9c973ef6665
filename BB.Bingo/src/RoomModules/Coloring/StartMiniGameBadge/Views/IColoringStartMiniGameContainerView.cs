using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Coloring.StartMiniGameBadge.Views
{
	// container for the change of a view
	internal interface IColoringStartMiniGameContainerView : IColoringStartMiniGameBadgeView
	{
		/// <summary>
		/// Swaps the inner badge view while the container itself stays in place.
		/// </summary>
		void SetBadgeView(IColoringStartMiniGameBadgeView badgeView);
	}
}
