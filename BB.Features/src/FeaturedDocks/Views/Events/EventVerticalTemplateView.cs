/*
 * Vertical counterpart of the horizontal event card. It binds the events_vertical scene object and
 * finds the vertical node by id. It then exposes that node, its icon placeholder and its
 * description to EventTemplateViewBase.
 */
using BB.Features.CityEvents.Icons;
using BB.Features.CityEvents.Models;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;
using ControlAlias = Monosyne.Scene.V3.ControlNode;
using MultilineTextAlias = Monosyne.Scene.V3.MultilineTtfTextNode2;

namespace BB.Features.FeaturedDocks.Views.Events
{
    [SceneResource("builtin/hud/featured_menu", "events_vertical.object")]
    public class EventVerticalTemplateView : EventTemplateViewBase, IEventVerticalTemplateView
    {
        private ControlAlias _vertical;
        private ControlAlias _events_icons_placeholder;
        private MultilineTextAlias _description;

        public EventVerticalTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, ICityEventIconFactory cityEventIconFactory)
            : base(rootNode, contentManager, cityEventIconFactory)
        {
        }

        protected override ContainerNode Container => _vertical;
        protected override ContainerNode IconPlaceholder => _events_icons_placeholder;
        protected override MultilineTextAlias Description => _description;

        protected override void InitializeComponents()
        {
            _vertical = _rootNode.FindById<ControlAlias>("vertical");
            // Child lookups go through _vertical, so the placeholder and description ids are
            // resolved inside that node rather than across the whole root.
            _events_icons_placeholder = _vertical.FindById<ControlAlias>("events_icons_placeholder");
            _description = _vertical.FindById<MultilineTextAlias>("description");

            // Base initialization runs last, after every overridden property has its node.
            base.InitializeComponents();
        }
    }
}
