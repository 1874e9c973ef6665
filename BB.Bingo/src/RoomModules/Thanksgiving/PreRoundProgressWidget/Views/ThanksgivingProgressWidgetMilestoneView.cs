/*
 * Milestone marker on the compact progress widget bar. The indicator component places it by X
 * position, and it switches its "modes" holder between the "completed" and "finish" states.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal class ThanksgivingProgressWidgetMilestoneView : UiControl, IThanksgivingProgressWidgetMilestoneView
    {
        private readonly IControlComponentHolder _modeStates;

        public ThanksgivingProgressWidgetMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _modeStates = rootNode.FindById<IControlComponentHolder>("modes");
        }

        public void SetPosition(float positionX)
        {
            Content.TransformModel.PositionX = positionX;
        }

        public void SetCompleteState()
        {
            _modeStates.ToState("completed");
        }

        public void SetFinishState()
        {
            _modeStates.ToState("finish");
        }
    }
}
