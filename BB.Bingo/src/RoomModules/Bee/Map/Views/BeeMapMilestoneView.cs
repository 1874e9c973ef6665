/*
 * Milestone pot on the map whose only behaviour is switching the "pot" state holder to "get_lives"
 * when SetCollectedState marks it collected.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Content;

namespace BB.Bingo.RoomModules.Bee.Map.Views
{
    internal class BeeMapMilestoneView : UiControl, IBeeMapMilestoneView
    {
        private readonly IControlComponentHolder _milestoneStates;

        public BeeMapMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _milestoneStates = rootNode.FindById<IControlComponentHolder>("pot");
        }

        public void SetCollectedState()
        {
            _milestoneStates.ToState("get_lives");
        }
    }
}
