/*
 * Login popup view that finds its connect and close buttons by id and wires both to close the
 * popup. The connect button closes it with Unit.Nothing as the value, and the close button uses
 * the overload without a value.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Login.Views
{
    public class LoginPopup : Popup<Unit>, ILoginPopup
    {
        public LoginPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            var btnConnect = rootNode.FindById<ButtonNode>("btn_connect");
            var btnClose = rootNode.FindById<ButtonNode>("btn_close");

            HandleCloseButton(btnConnect, Unit.Nothing);
            HandleCloseButton(btnClose);
        }
    }
}
