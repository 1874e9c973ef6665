/*
 * Describes the start mini-game badge: a disposable content view that raises a click event, holds
 * a timer countdown component and shows a coloring item count.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Coloring.StartMiniGameBadge.Views
{
	internal interface IColoringStartMiniGameBadgeView : IContentView, IDisposableOwner, IDisposable
	{
		event Action Clicked;

		ITimerCountdownComponent TimerComponent { get; }

		void SetColoringItems(int coloringItems);
	}
}
