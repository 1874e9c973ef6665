/*
 * Shows the craft rules popup; its only wiring is the "btn_play" button, which is registered as
 * the close button, so pressing play goes through the popup's close handling.
 */
using BB.Assets;
using BB.Features.Craft.MiniGame;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Craft.MiniGame.Popups.Views
{
    internal class CraftRulesPopupView : PopupViewBase<Unit>, ICraftRulesPopupView
    {
        public CraftRulesPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_play"));
        }
    }
}
