/*
 * A confirmation popup that returns a bool. "button_now" closes it with true and "button_later"
 * closes it with false. The back button is ignored, so it cannot close the popup. The reward
 * handler opens the gift center only on true.
 */
using BB.Assets;
using BB.Features.ErrorHandling;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Joker.Views.Popups
{
	internal class JokerConfirmationPopup : Popup<bool>, IJokerConfirmationPopup
	{
		private const string ConfirmationButton = "button_now";
		private const string BackButton = "button_later";

		public JokerConfirmationPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			IgnoreBackButton();
			HandleCloseButton(rootNode.FindById<ButtonNode>(ConfirmationButton), true);
			HandleCloseButton(rootNode.FindById<ButtonNode>(BackButton), false);
		}
	}
}
