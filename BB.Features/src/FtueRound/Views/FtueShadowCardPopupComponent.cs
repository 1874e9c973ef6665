/*
 * Fills and animates the shadow card popup. The constructor maps each collection_holder node by
 * id; Show sets each item's placeholder state to the item id and then sets the popup state.
 * FlyShadowCardAsync shows the popup, reparents the tip icon under the end position, and starts a
 * parallel move and scale that completes when the actions finish on the given frame pulse.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.FtueRound.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Scene.V3;

namespace BB.Features.FtueRound.Views
{
    internal class FtueShadowCardPopupComponent
    {
        public const string CollectionHolderNodesFormat = "collection_holder{0}";
        public const int CollectionHolderNodesBaseIndex = 1;

        private readonly ControlNode _popup;
        private readonly ControlNode _shadowTipIcon;
        private readonly ControlNode _startPosition;
        private readonly ContainerNode _endPosition;
        /// <summary>
        /// Keyed by node Id. Show looks items up by PlaceholderName, so a name that matches no
        /// holder throws KeyNotFoundException. ToDictionary throws if two holders share an id.
        /// </summary>
        private readonly Dictionary<string, ControlNode> _shadowCardStates;

        public FtueShadowCardPopupComponent(AbstractNode rootNode)
        {
            _popup = rootNode.FindByIdAndVerify<ControlNode>("popup_shadow_card");
            _shadowTipIcon = rootNode.FindByIdAndVerify<ControlNode>("shadowtip_icon");

            _startPosition = rootNode.FindByIdAndVerify<ControlNode>("tip_holder1");
            _endPosition = _popup.FindByIdAndVerify<ContainerNode>("position_b");
            _shadowCardStates = rootNode
                .FindByIndexFormat<ControlNode>(CollectionHolderNodesFormat, CollectionHolderNodesBaseIndex)
                .ToDictionary(n => n.Id);
        }

        public void Show(FtueShadowCard shadowCard)
        {
            foreach (var item in shadowCard.CollectionItems)
            {
                StateUtils.ToState(_shadowCardStates[item.PlaceholderName], item.Id.ToString());
            }

            StateUtils.ToState(_popup, shadowCard.State);
        }

        public Task FlyShadowCardAsync(int durationMs, IFramePulse framePulse)
        {
            StateUtils.ToState(_popup, "show_popup");

            _shadowTipIcon.TransformModel.Position = _shadowTipIcon.CalculateWorldToLocal(_shadowTipIcon.TransformModel.WorldTransform.Position);

            // Reparented before the actions are built, so the move runs inside the end container's
            // space.
            _shadowTipIcon.SwapParentSavingPosition(_endPosition);

            var scalingMode = Monosyne.Renderers.StretchMode.ScaleToFit;
            var scalingDirection = Monosyne.Renderers.StretchDirection.UpOnly;
            var containerSize = new SizeF(_endPosition.BoundingRect.Size());
            var itemSize = new SizeF(_startPosition.BoundingRect.Size());
            // Fits the start holder's size into the end container. UpOnly means the result never
            // shrinks below 1. Example: a 200x100 container and a 50x50 item give min(4, 2) = 2.
            var scalingValue = Monosyne.Renderers.Stretch.CalculateScale(scalingMode, scalingDirection, ref containerSize, ref itemSize);

            // Movement from the start holder to the end position and scaling share the same
            // duration and run together.
            return new Parallel(new AbstractAction[]
            {
                _shadowTipIcon.GetMoveAction(_endPosition, durationMs, _startPosition),
                _shadowTipIcon.GetScaleAction(scalingValue, durationMs),
            }).StartActionAsync(framePulse);
        }
    }
}
