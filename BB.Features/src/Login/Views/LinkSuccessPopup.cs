/*
 * A plain popup whose only wiring is the btn_great button, handled as its close button so pressing
 * it closes the popup.
 */
using BB.Assets;
using BB.Environment;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Login.Views
{
    public class LinkSuccessPopup : Popup<Monosyne.Unit>, ILinkSuccessPopup
    {
        public LinkSuccessPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var buttonNode = rootNode.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("btn_great");
            HandleCloseButton(buttonNode);
        }
    }
}
