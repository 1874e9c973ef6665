/*
 * Wraps a milestone marker on the tier progress bar. It can switch the marker's "modes" holder to
 * "completed", and it can move the control's content to a position the caller has computed.
 */
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal class WomenSoccerPreRoundMaximizedWidgetProgressMilestoneView : UiControl, IWomenSoccerPreRoundMaximizedWidgetProgressMilestoneView
    {
        #region Fields

        private readonly IControlComponentHolder _milestoneStates;

        #endregion

        #region Constructors

        public WomenSoccerPreRoundMaximizedWidgetProgressMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _milestoneStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
        }

        #endregion

        #region IWomenSoccerPreRoundMaximizedWidgetProgressMilestoneView implementation

        public void SetCompleted()
        {
            _milestoneStates.ToState("completed");
        }

        public void SetPosition(Vector2D position)
        {
            Content.TransformModel.Position = position;
        }

        #endregion
    }
}
