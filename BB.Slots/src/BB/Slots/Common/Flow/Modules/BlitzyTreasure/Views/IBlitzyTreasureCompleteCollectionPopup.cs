/*
 * Popup with a bool result that exposes its frame size and shows a collection complete screen with
 * a coin reward and a frame node.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views
{
	internal interface IBlitzyTreasureCompleteCollectionPopup : IContentViewWithResult<bool>, ICancallable
	{
		Size FrameSize { get; }
		void ShowCollectionCompleteScreen(int coinsReward, AbstractNode frame, bool isShareAvailable);
	}
}
