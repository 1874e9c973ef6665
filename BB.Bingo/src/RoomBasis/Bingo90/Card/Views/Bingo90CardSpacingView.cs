/*
 * A spacing block between Bingo90 cards. It switches the "cards_spacing" state holder between
 * small and big vertical space, and it reports its size from the root node's bounds.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Bingo90.Card.Views
{
    class Bingo90CardSpacingView : UiControl, IBingo90CardSpacingView
    {
        private readonly IControlComponentHolder _viewStates;

        public Bingo90CardSpacingView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _viewStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("cards_spacing");
        }

        /// <summary>
        /// The size is read from the root's bounding rect on every access, so it reflects whichever
        /// spacing state is current.
        /// </summary>
        public Size SpacingSize => _rootNode.BoundingRect.Size();

        public void ToSmallSpace()
        {
            _viewStates.ToState("vertical_small_space");
        }

        public void ToBigSpace()
        {
            _viewStates.ToState("vertical_big_space");
        }
    }
}
