/*
 * Icon for a sticker that switches between its "normal" look when collected and its "shadow" look
 * when not.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.PickPack.Views.Cards
{
    internal class StickerIconView : UiControl, IStickerIconView
    {
        private readonly IControlComponentHolder _iconStates;

        public StickerIconView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _iconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("type_states");
        }

        public void SetType(bool isCollected)
        {
            StateUtils.ToState(_iconStates, isCollected ? "normal" : "shadow");
        }
    }
}
