/*
 * Declares three awaitable animations, each taking a cancellation token. The progress and daub
 * actions play on a card bar, are drawn against an over-room ContainerNode, and are told whether
 * the card hit bingo. The side bar update is driven by a frame pulse with a fill duration in
 * milliseconds.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.V3;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.DaubAndFill.Common.Models;
using BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar;
using BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views;

namespace BB.Bingo.RoomModules.DaubAndFill.Common
{
	internal interface IDaubAndFillAnimator
	{
		Task ShowCardBarProgressActionAsync(
			IDaubAndFillCardBarView barView,
			ContainerNode overRoomPlaceholder,
			IBingoCard bingoCard,
			DaubAndFillActionDataModel actionData,
			bool isBingo,
			CancellationToken token);

		/// <summary>
		/// Unlike the progress action, the daub action receives every bingo card plus the current
		/// card id and a dauber colour. It also receives a callback through which it dispatches a
		/// DaubAndFillCardBarCompletedEvent.
		/// </summary>
		Task ShowCardBarDaubActionAsync(
			IDaubAndFillCardBarView barView,
			ContainerNode overRoomPlaceholder,
			int currentCardId,
			IReadOnlyList<IBingoCard> bingoCards,
			DaubAndFillActionDataModel actionData,
			System.Action<DaubAndFillCardBarCompletedEvent> dispatchAction,
			Color dauberColor,
			bool isBingo,
			CancellationToken token);

		Task ShowUpdateSideBarAsync(
			IDaubAndFillRoundSideBarView barView,
			IFramePulse framePulse,
			int completedCardBarsCount,
			int fillDurationMs,
			bool isBarCompleted,
			CancellationToken token);
	}
}
