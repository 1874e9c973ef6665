/*
 * A narrative popup with no result value (Unit); the only wiring is the verified go_play_btn,
 * which is registered as the close button.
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
    internal class NarrativePopupView : Popup<Unit>, INarrativePopupView
    {
        public NarrativePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            var goBtn = rootNode.FindByIdAndVerify<AbstractButtonNode>("go_play_btn");

            HandleCloseButton(goBtn);
        }
    }
}
