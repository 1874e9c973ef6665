/*
 * Declares one awaitable shifting animation for a card view that takes a cancellation token. It
 * works from the card effect model and an ObjectPool of symbol item views.
 */
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;
using BB.Bingo.RoomModules.CommunalSymbol.Card.Views;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common
{
	internal interface ICommunalSymbolAnimator
	{
		Task ShowCardShiftingAnimationAsync(
			ICommunalSymbolCardView cardView,
			ObjectPool<ICommunalSymbolCardSymbolItemView> cardItemViewsPool,
			CommunalSymbolCardEffectModel cardEffectModel,
			CancellationToken token);
	}
}
