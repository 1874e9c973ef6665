/*
 * Scene-backed view of a single collection item. It looks up nodes for the hard-to-get marker, the
 * amount counter placeholder and the puzzle center, and keeps the amount view it is given so that
 * view is removed and disposed together with this one.
 */
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Assets;
using Monosyne.Content;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Components;
using BB.MonosyneExt.Utils;

namespace BB.Features.Inventory.CollectionItems.Views
{
    public class CollectionItemView : UiControl, ICollectionItemView
    {
        private readonly IControlComponentHolder _hardToGetStates;
        private readonly ContainerNode _amountPlaceholder;
        private readonly AbstractNode _puzzleCenterNode;
        private ICollectionItemAmountView _collectionItemAmountView;

        public CollectionItemView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Plain FindById is used instead of the verifying lookup; the placeholder and center
            // nodes are null-checked below.
            _hardToGetStates = rootNode.FindById<IControlComponentHolder>("hard_to_get");
            _amountPlaceholder = rootNode.FindById<ContainerNode>("puzzle_counter_ph");
            _puzzleCenterNode = rootNode.FindById<ContainerNode>("puzzle_center");
        }

        public void ShowHardToGet()
        {
            _hardToGetStates.ToStateSafe("show_htg");
        }

        public void SetAmountView(ICollectionItemAmountView amountView)
        {
            _collectionItemAmountView = amountView;
            // If the placeholder node is missing, the amount view is still stored and later
            // disposed, but never added to the scene.
            _amountPlaceholder?.AddWithScaling(amountView);
        }

        public Vector2D GetCenterPosition()
        {
            // Without a center node the origin is returned; otherwise the position is the node's
            // local transform position, not its world position.
            if (_puzzleCenterNode == null) return new Vector2D(0, 0);
            return _puzzleCenterNode.TransformModel.Position;
        }

        protected override void OnDispose()
        {
            _collectionItemAmountView.RemoveFromParentSafe();
            _collectionItemAmountView.DisposeIfNotNull();
            base.OnDispose();
        }
    }
}
