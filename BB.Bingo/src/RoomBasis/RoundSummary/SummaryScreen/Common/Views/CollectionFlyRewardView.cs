/*
 * Builds the flying frame for a collection-item reward. SetItem must come first. It records
 * whether a frame is shown and places the item into the placeholder scaled to fit. It switches the
 * template to its frameless state when needed, scales the template to the given size and offsets
 * the item so its center lands on the origin. The animation methods change template states only
 * when a frame is present; without one they do nothing or return a zero-length action.
 */
using BB.Assets;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Common;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    internal class CollectionFlyRewardView : UiControl, ICollectionFlyRewardView
    {
        private readonly IControlComponentHolder _templateStates;
        private readonly IControlComponentHolder _collectionTypeStates;
        private readonly ContainerNode _collectionPlaceholderNode;
        private readonly ContainerNode _templateNode;
        private bool _hasFrame;

        public CollectionFlyRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Both this lookup and the one for _templateNode use the id "collections_template".
            // One yields the state holder driven by the animation methods, the other the node
            // resized by ScaleTemplate.
            _templateStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("collections_template");
            _collectionTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("collection_type");
            _collectionPlaceholderNode = rootNode.FindByIdAndVerify<ContainerNode>("collection_placeholder");
            _templateNode = rootNode.FindByIdAndVerify<ContainerNode>("collections_template");
        }

        public void SetItem(ICollectionItemView item, Size size, bool hasFrame)
        {
            _hasFrame = hasFrame;
            _collectionPlaceholderNode.AddWithScaling(item, StretchMode.KeepInside);
            if (!_hasFrame)
            {
                _templateStates.ToState("no_frame");    
            }
            // Scaling must happen before centering, because CenterCollectionItem reads the
            // template's resulting scale.
            ScaleTemplate(size);
            CenterCollectionItem(item);
        }
        public void ToPuzzleState()
        {
            _collectionTypeStates.ToState("puzzle");
        }
        public void PlayStartAnimation()
        {
            if (_hasFrame)
            {
                _templateStates.ToState("fly_anim");    
            }
        }

        public void PlayItemWonAnimation()
        {
            if (_hasFrame)
            {
                _templateStates.ToState("item_won");   
            }
        }

        public AbstractIntervalAction GetWonAnimation()
        {
            // Frameless items get a zero-length action, so callers can still sequence the result
            // like the framed case.
            if (!_hasFrame)
            {
                return new EmptyIntervalAction(0);
            }
            return _templateStates.ChangeStateAndWait("show");
        }

        private void ScaleTemplate(Size size)
        {
            _templateNode.Scale(size, StretchMode.KeepInside, StretchDirection.Both);
            // The content bounds are set to the full requested size, independent of how KeepInside
            // fitted the template.
            Content.BoundingRect = new Rectangle(size);
        }

        private void CenterCollectionItem(ICollectionItemView item)
        {
            var itemCenter = item.GetCenterPosition();
            var scale = _templateNode.TransformModel.Scale;
            // The offset is scaled by the template's scale. For example, an item center of (40,
            // 20) with scale (0.5, 0.5) puts the item at (-20, -10).
            item.Content.TransformModel.Position = new Vector2D(-itemCenter.X*scale.X, -itemCenter.Y*scale.Y);
        }
    }
}
