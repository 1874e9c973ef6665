/*
 * Extends the shared fly animation view with a choice of which tool graphic flies. SetToolType
 * switches the "tools" state holder to "tool_{n}", so 3 selects "tool_3".
 */
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using BB.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailFlyToolView : ModFlyAnimView, IObstacleTrailFlyToolView
    {
        private readonly IControlComponentHolder _toolType;

        public ObstacleTrailFlyToolView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Uses the _rootNode field from the base view rather than the constructor argument.
            _toolType = _rootNode.FindByIdAndVerify<IControlComponentHolder>("tools");
        }

        public void SetToolType(int toolType)
        {
            _toolType.ToState($"tool_{toolType}");
        }
    }
}
