/*
 * Popup that returns a CollectionPassWinningPopupResult through IContentViewWithResult. It takes
 * the pass amount, a duration and a button mode through setters, and it raises
 * TutorialButtonClicked apart from that result.
 */
using System;
using ContentSystem.Scenes;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;

namespace BB.Features.CollectionPass.WinningPopup.Popup;

public interface ICollectionPassWinningPopup : IContentViewWithResult<CollectionPassWinningPopupResult>, IContentView, IDisposableOwner, IDisposable, ICancallable, IShowablePopup, IHidablePopup
{
	event Action TutorialButtonClicked;

	void SetCollectionPassAmount(int collectionPassAmount);

	void SetDuration(TimeSpan duration);

	void SetButtonsMode(bool isOnlyCollectMode);
}
