/*
 * Wraps a tool node of the obstacle trail scene, reading two state holders by id at construction.
 * One holder selects which tool graphic is shown by a numbered state name; the other drives the
 * tool's motion and landing states, each exposed as an interval action made by ChangeStateAndWait.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailToolView : UiControl, IObstacleTrailToolView
    {
        private readonly IControlComponentHolder _itemStates;
        private readonly IControlComponentHolder _toolType;

        public ObstacleTrailToolView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _itemStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("fly_tools");
            _toolType = _rootNode.FindByIdAndVerify<IControlComponentHolder>("tools");
        }

        /// <summary>
        /// The number is put into the state name as given, so toolType 3 selects "tool_3".
        /// </summary>
        public void SetToolType(int toolType) => _toolType.ToState($"tool_{toolType}");

        public AbstractIntervalAction GetLinearFlyAction() => _itemStates.ChangeStateAndWait("linear_fly");
        public AbstractIntervalAction GetDefaultAction() => _itemStates.ChangeStateAndWait("default");
        public AbstractIntervalAction GetLandingAction() => _itemStates.ChangeStateAndWait("light");
        public AbstractIntervalAction GetLandingBehindScreenAction() => _itemStates.ChangeStateAndWait("light_behind_screen");
    }
}
