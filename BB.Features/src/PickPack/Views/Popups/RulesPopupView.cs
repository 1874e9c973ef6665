/*
 * Sets up the rules popup so its play button closes it, while back-key handling stays off until
 * that button raises its "appeared" event.
 */
using Ioc;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;

namespace BB.Features.PickPack.Views.Popups
{
    internal class RulesPopupView : Popup<Unit>, IRulesPopupView
    {
        public RulesPopupView(ContainerNode rootNode,
                              IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Closing and back-key handling follow the same "appeared" gating as the completion
            // popups.
            var playBtn = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_play");

            HandleCloseButton(playBtn);

            // If "appeared" never fires, back-key handling stays off for the popup's whole life.
            IgnoreBackButton();

            playBtn.AddEventHandler("appeared", e =>
            {
                HandleBackButton();
            });
        }
    }
}
