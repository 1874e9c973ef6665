/*
 * Describes the craft start mini-game badge: a disposable content view that raises a click event,
 * holds a timer countdown and shows counts of craft symbols and market currency symbols.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Craft.StartMinigameBadge.Views
{
	internal interface ICraftStartMiniGameBadgeView : IContentView, IDisposableOwner, IDisposable
	{
		event Action Clicked;
		
		ITimerCountdownComponent TimerComponent { get; }

		void SetCraftSymbols(int craftSymbols);
		void SetMarketCurrencySymbols(int marketCurrencySymbols);
	}
}
