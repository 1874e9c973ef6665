/*
 * Purchase success popup that shows the paid amount; it handles the back button and closes with
 * Unit.Nothing from the continue button.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.Features.Views.Generic;
using Monosyne;
using Monosyne.Content;
using PackageAttributes;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Payments.Common.Ui.Views {

	[SceneResource("builtin/features/popups/shared/purchase_confirmation", "success.object")]
	public class PaymentsSuccessPopup: PopupWithFrame<Unit>, IPaymentsSuccessPopup {
		
		private readonly AbstractTextRendererNode _costTextNode;

		public PaymentsSuccessPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory) 
			: base(rootNode, contentManager, uiFactory) {
			_costTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("num");
			Title = "Success!";
			HandleBackButton();
			HandleCloseButton(
				_rootNode.FindByIdAndVerify<AbstractButtonNode>("button_continue"),
				Unit.Nothing);
		}

		/// <summary>
		/// Prepends a dollar sign to the preformatted amount, so "4.99" shows as "$4.99"; an amount
		/// that already carries the sign would show it twice.
		/// </summary>
		public void SetCost(string value) {
			_costTextNode.SetText("$" + value);
		}
	}
}
