/*
 * Wraps the scene nodes of one card tile and exposes it as simple state switches. The constructor
 * finds the "tile_N" node and five state holders inside it. These cover the tile's base look,
 * item, blocker, reward and train. It also finds a separate render-target node "rt_tile_N" on the
 * card root. The base-state methods keep the render target in step with the tile: normal turns it
 * on, while empty and daubed turn it off. The other methods touch only their own holder.
 */
using BB.MonosyneExt.Utils;

using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.Views
{
    internal class DynamicPatternTileComponent
        : IDynamicPatternTileComponent
    {
        private readonly IControlComponentHolder _tileStatesHolder;
        private readonly IControlComponentHolder _tileItemStatesHolder;
        private readonly IControlComponentHolder _blockerStatesHolder;
        private readonly IControlComponentHolder _rewardStatesHolder;
        private readonly IControlComponentHolder _trainStatesHolder;
        private readonly ControlNode _renderTargetTileNode;

        public DynamicPatternTileComponent(AbstractNode rootNode, int tileIndex)
        {
            var tileNode = rootNode.FindById<ContainerNode>($"tile_{tileIndex}");
            _tileStatesHolder = tileNode.FindById<IControlComponentHolder>("tile_states");
            _tileItemStatesHolder = tileNode.FindById<IControlComponentHolder>("item");
            _blockerStatesHolder = tileNode.FindById<IControlComponentHolder>("brick_states");
            _rewardStatesHolder = tileNode.FindById<IControlComponentHolder>("finish_states");
            _trainStatesHolder = tileNode.FindById<IControlComponentHolder>("train_states");
            // Looked up from the card root, not from the tile node, so the render-target node sits
            // outside the tile's own subtree.
            _renderTargetTileNode = rootNode.FindById<ControlNode>($"rt_tile_{tileIndex}");
        }

        public void SetNormalTileState()
        {
            _tileStatesHolder.ToState("normal");
            SwitchOnRenderTarget();
        }

        public void SetEmptyTileState()
        {
            _tileStatesHolder.ToState("empty");
            SwitchOffRenderTarget();
        }

        public void SetDaubedTileState()
        {
            _tileStatesHolder.ToState("daub");
            SwitchOffRenderTarget();
        }

        public void SetRewardItemTileState()
        {
            // Always selects "mode_1". The method takes no argument to choose another item mode.
            _tileItemStatesHolder.ToState("mode_1");
        }

        public void SetBlockerType(string type)
        {
            _blockerStatesHolder.ToState($"type_{type}");
        }

        /// <summary>
        /// Sets the boost flag state before the mode, so the mode state is applied after the boost
        /// variant. A mode of "3" selects "mode_3".
        /// </summary>
        public void SetRewardMode(string mode, bool isBoostActive)
        {
            _rewardStatesHolder.ToStateSafe(isBoostActive ? "boost" : "no_boost");
            _rewardStatesHolder.ToState($"mode_{mode}");
        }

        public void SetEmptyRewardState()
        {
            _rewardStatesHolder.ToState("empty");
        }

        /// <summary>
        /// Only shows the train. This component has no call to hide it again.
        /// </summary>
        public void SetShowTrainState()
        {
            _trainStatesHolder.ToState("show");
        }

        private void SwitchOnRenderTarget()
        {
            _renderTargetTileNode.ToState("on");
        }

        private void SwitchOffRenderTarget()
        {
            _renderTargetTileNode.ToState("off");
        }
    }
}
