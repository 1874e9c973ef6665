/*
 * Card view whose look is switched by moving its "collection_type" component holder between named
 * states.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.CollectionItems.Description.Views
{
    public class ShadowCardView : UiControl, IShadowCardView
    {
        private readonly IControlComponentHolder _cardStates;

        public ShadowCardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _cardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("collection_type");
        }

        public void ShowPuzzleView()
        {
            // Moves the holder to its "puzzle" state; no other state can be chosen from this view.
            _cardStates.ToState("puzzle");
        }
    }
}
