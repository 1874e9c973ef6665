/*
 * A milestone marker on the compact pre-round widget. It holds the "modes" state holder found at
 * construction, lets its owner place it horizontally in the parent's local space, and switches it
 * to the completed or finish state.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views
{
    internal class PlainTrailPreRoundWidgetMilestoneView : UiControl, IPlainTrailPreRoundWidgetMilestoneView
    {
        private readonly IControlComponentHolder _modeStates;

        public PlainTrailPreRoundWidgetMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _modeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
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
