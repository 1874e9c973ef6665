/*
 * Represents the item that flies into the round feature bar. It reuses the mod fly-animation view
 * and adds only mode selection, through the "modes" state holder found at construction.
 */
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.RoundFeatureBar.Views
{
    internal class ObstacleTrailRoundFeatureBarItemView: ModFlyAnimView, IObstacleTrailRoundFeatureBarItemView
    {
        private readonly IControlComponentHolder _modeItemStates;

        public ObstacleTrailRoundFeatureBarItemView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
            ): base(rootNode, contentManager)
        {
            _modeItemStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
        }

        /// <summary>
        /// Builds the state name from the index; for example, index 2 switches the holder to
        /// "mode_2".
        /// </summary>
        public void SetupMode(int modeIndex)
        {
            _modeItemStates.ToState($"mode_{modeIndex}");
        }
    }
}
