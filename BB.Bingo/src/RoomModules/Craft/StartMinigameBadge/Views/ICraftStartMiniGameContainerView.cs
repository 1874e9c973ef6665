using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Craft.StartMinigameBadge.Views
{
	// container for the change of a view
	internal interface ICraftStartMiniGameContainerView : IContentView, IDisposableOwner, IDisposable
	{
		/// <summary>
		/// Current inner badge; SetBadgeView replaces it.
		/// </summary>
		ICraftStartMiniGameBadgeView BadgeView { get; }

		void SetBadgeView(ICraftStartMiniGameBadgeView badgeView);
	}
}
