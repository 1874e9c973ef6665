/*
 * Rules popup whose only wired control, "btn_play", closes it through the plain HandleCloseButton
 * overload.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.HiddenObjects.Minigame.Saga.Views
{
    internal class HiddenObjectsRulesPopupView : PopupViewBase<Unit>,
                                                 IHiddenObjectsRulesPopupView
    {
        public HiddenObjectsRulesPopupView(ContainerNode rootNode,
                                           IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_play"));
        }
    }
}
