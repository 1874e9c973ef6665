/*
 * Popup for an interrupted payment whose header and body are filled in after creation; pressing
 * the try-again button closes it with Unit.Nothing.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Payments.Common.Ui.Views {
	internal class PaymentsInterruptedPopup: Popup<Unit>, IPaymentsInterruptedPopup {
		private readonly AbstractTextRendererNode _header;
		private readonly AbstractTextRendererNode _body;

		public PaymentsInterruptedPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
			// The text nodes are looked up once here so SetHeader and SetBody can write to them
			// later, in either order.
			_header = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("header_txt");
			_body = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("body_txt");
			HandleCloseButton(
				_rootNode.FindByIdAndVerify<AbstractButtonNode>("try_again_bbtn"),
				Unit.Nothing);
		}

		public void SetHeader(string header) {
			_header.SetText(header);
		}

		public void SetBody(string body) {
			_body.SetText(body);
		}
	}
}
