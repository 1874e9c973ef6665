/*
 * Pick-crab version of the progress pass milestone view; it adds no behavior and passes its root
 * node and content manager to the base view.
 */
using BB.Features.Shared.Components.ProgressPassComponent.UI.Views;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.PickCrab.Lobby.RewardsMap.Views
{
    internal class PickCrabProgressPassMilestoneView: ProgressPassMilestoneView, IPickCrabProgressPassMilestoneView
    {
        public PickCrabProgressPassMilestoneView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }
    }
}
