/*
 * View contract for the Blast map popup. It completes with a Unit result, can be shown as a popup,
 * exposes reward components and sets a status for each board.
 */
using BB.Assets;
using BB.Features.Blast.Common.Communication.Dto;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Blast.Common.Minigame.Popups.Views {
	internal interface IBlastMapPopupView : IContentViewWithResult<Monosyne.Unit>, IShowablePopup {
		IRewardsComponent[] RewardsComponents { get; }
		void Setup(int lastCompletedBoardNumber, bool animateCompletedBoard);
		void SetBoardState(int boardNumber, BlastBoardStatus status);
	}
}
