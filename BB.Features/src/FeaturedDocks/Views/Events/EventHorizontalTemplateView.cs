/*
 * Horizontal event card view bound to the events_horizontal scene object. It looks up its
 * container, description text and icon placeholder by id. It then hands them to
 * EventTemplateViewBase through the abstract properties, which drive sizing, icon placement and
 * text.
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
    [SceneResource("builtin/hud/featured_menu", "events_horizontal.object")]
    public class EventHorizontalTemplateView : EventTemplateViewBase, IEventHorizontalTemplateView
    {
        private ControlAlias _horizontal;
        private MultilineTextAlias _description;
        private ControlAlias _events_icons_placeholder;

        public EventHorizontalTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, ICityEventIconFactory cityEventIconFactory)
            : base(rootNode, contentManager, cityEventIconFactory)
        {
        }

        protected override ContainerNode Container => _horizontal;
        protected override ContainerNode IconPlaceholder => _events_icons_placeholder;
        protected override MultilineTextAlias Description => _description;

        protected override void InitializeComponents()
        {
            _horizontal = _rootNode.FindById<ControlAlias>("horizontal");
            // Description and placeholder are searched under the horizontal node rather than the
            // root.
            _description = _horizontal.FindById<MultilineTextAlias>("description");
            _events_icons_placeholder = _horizontal.FindById<ControlAlias>("events_icons_placeholder");

            // The lookups run before the base call, so the overridden properties are already set
            // if base initialization reads them.
            base.InitializeComponents();
        }
    }
}
