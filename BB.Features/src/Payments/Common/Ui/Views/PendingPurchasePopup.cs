/*
 * Popup for a pending purchase whose frame close button is hidden, so the okay button, closing
 * with Unit.Nothing, is the one close control wired up here.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.Features.Views.Generic;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Payments.Common.Ui.Views {
	internal class PendingPurchasePopup : PopupWithFrame<Unit>, IPendingPurchasePopup {
		public PendingPurchasePopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory) : base(rootNode, contentManager, uiFactory) {
			HideCloseButton();
			HandleCloseButton(
				_rootNode.FindByIdAndVerify<AbstractButtonNode>("button_okay"),
				Unit.Nothing);
		}
	}
}
