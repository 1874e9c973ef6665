/*
 * Popup telling the user the purchase could not be completed, with all of its text set in the
 * constructor, so PaymentsViewsFactory loads it without a setup flow. The continue button, whose
 * label comes from btn_title, closes it with Unit.Nothing.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Features.Views.Generic;
using Monosyne;
using Monosyne.Content;
using PackageAttributes;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Payments.Common.Ui.Views {
	/// <summary>
	/// The attribute's folder and file match ResolveRestrictedPopupPath, the path the factory loads
	/// this popup from.
	/// </summary>
	[SceneResource("builtin/features/popups/shared/incentives", "scene.object")]
	internal class PaymentsRestrictedPopup: PopupWithFrame<Unit>, IPaymentsRestrictedPopup {
		public PaymentsRestrictedPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory) 
			: base(rootNode, contentManager, uiFactory) {
			Title = "YOUR  PURCHASE  COULD  NOT  BE  COMPLETED";
			AbstractTextRendererNode titleNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_title");
			AbstractTextRendererNode textNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_text");
			AbstractTextRendererNode actionTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("btn_title");
			NodeUtils.ChangeText(titleNode, "");
			NodeUtils.ChangeText(textNode, "Go to your device Settings to enable In-app Purchases\n ");
			NodeUtils.ChangeText(actionTextNode, "GOT IT");
			HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_continue"), Unit.Nothing);
		}
	}
}
