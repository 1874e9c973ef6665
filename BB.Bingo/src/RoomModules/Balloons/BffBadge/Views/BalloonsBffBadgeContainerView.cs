/*
 * Holds the badge inside the "indicator_ph" node, which is looked up when the view is built.
 * SetBadgeView stores the badge and attaches it there, and until that call BadgeView stays null.
 */
using BB.Assets;
using BB.MonosyneExt;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Balloons.BffBadge.Views
{
    internal class BalloonsBffBadgeContainerView : UiControl, IBalloonsBffBadgeContainerView
    {
        private readonly ContainerNode _container;

        [CanBeNull]
        public IBalloonsBffBadgeView? BadgeView { get; private set; }

        public BalloonsBffBadgeContainerView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            // The placeholder must exist in the loaded scene when the view is built.
            _container = rootNode.FindByIdAndVerify<ContainerNode>("indicator_ph");
        }

        public void SetBadgeView(IBalloonsBffBadgeView badgeView)
        {
            BadgeView = badgeView;
            _container.AddChild(badgeView);
        }
    }
}
