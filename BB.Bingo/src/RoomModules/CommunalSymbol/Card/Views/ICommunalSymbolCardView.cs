/*
 * Extends the card view with a fly target node for the symbol and an awaitable column shift that
 * can skip its animation. It also adds lock, unlock, shake and border-highlight calls,
 * symbol-target show, hide and default states, and calls to attach or remove a symbol item view.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.V3;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card.Views
{
	internal interface ICommunalSymbolCardView : ICardView
	{
		AbstractNode SymbolFlyTargetNode { get; }

		Task ShiftColumnAsync(CommunalSymbolColumnEffectModel columnEffectModel, bool isAnimated, CancellationToken token);
		void LockCard();
		void UnlockCard();
		void ShakeCard();
		void ShowBorderHighlight();
		void HideBorderHighlight();
		void ShowSymbolTarget();
		void HideSymbolTarget();
		void SetSymbolTargetDefaultState();
		void SetCardSymbolItemView(ICommunalSymbolCardSymbolItemView view);
		void RemoveCardSymbolItemView(ICommunalSymbolCardSymbolItemView view);
	}
}
