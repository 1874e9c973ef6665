/*
 * Switches one card tile between normal, daubed (real or fake) and light looks. It keeps the tile
 * node and its render-tile node, both found by the tile index, in step.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Merge.Card.Views
{
    internal class MergeCardTileComponent : IMergeCardTileComponent
    {
        private readonly IControlComponentHolder _tileStates;
        private readonly IControlComponentHolder _renderTileStates;
        

        public MergeCardTileComponent(AbstractNode rootNode, int tileIndex)
        {
            _tileStates = rootNode.FindByIdAndVerify<IControlComponentHolder>($"tile_{tileIndex}");
            _renderTileStates = rootNode.FindByIdAndVerify<IControlComponentHolder>($"rt_tile_{tileIndex}");
        }


        public void SetNormalTileState()
        {
            _tileStates.ToState("normal");
            _renderTileStates.ToState("on");
        }

        public void SetDaubedTileState(bool isValid)
        {
            // An invalid daub shows "fake_daub". Either way the render tile turns off, and
            // SetNormalTileState turns it back on.
            _tileStates.ToState(isValid ? "daub" : "fake_daub");
            _renderTileStates.ToState("off");
        }

        public void ShowLightTile()
        {
            _tileStates.ToState("light");
        }
    }
}
