/*
 * Map popup that wires its close button, wraps the "info_widget" node as an info widget and builds
 * a scrollable map over "slide_container" with a scroll bar attached. Both components are created
 * once in the constructor and exposed read-only, so a controller can subscribe to the map's scroll
 * events and switch the widget's states.
 */
using BB.Assets;
using BB.Bingo.RoomModules.Bee.MiniGame.Views;
using BB.Bingo.RoomModules.Bee.ScrollableMap;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;

namespace BB.Bingo.RoomModules.Bee.Map.Views
{
    internal class BeeMapPopupView : Popup<Unit>, IBeeMapPopupView
    {
        public BeeMapPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            var closeButton = _rootNode.FindById<AbstractButtonNode>("close_btn");
            HandleCloseButton(closeButton);

            InfoWidgetComponent = new BeeInfoWidgetComponent(rootNode.FindById<ContainerNode>("info_widget"));
            
            MapComponent = CreateMapComponent();
        }

        public IBeeScrollableMapComponent MapComponent { get; }

        public IBeeInfoWidgetComponent InfoWidgetComponent { get; }

        private IBeeScrollableMapComponent CreateMapComponent()
        {
            // Offset heights are read from the layout nodes' bounding rects once, at construction,
            // and passed to the map as plain numbers.
            ContainerNode bottomOffsetNode = _rootNode.FindById<ContainerNode>("bottom_offset");
            ContainerNode topOffsetNode = _rootNode.FindById<ContainerNode>("top_offset");
            ContainerNode finalMilestoneOffsetNode = _rootNode.FindById<ContainerNode>("final_milestone_offset");
            var scrollableMapComponent = new BeeScrollableMapComponent(
                _rootNode.FindById<ContainerNode>("slide_container"),
                topOffsetNode.BoundingRect.Height,
                bottomOffsetNode.BoundingRect.Height,
                finalMilestoneOffsetNode.BoundingRect.Height);

            // Unlike the mini game view, which feeds a background progress bar, this map drives a
            // sprite scroll bar.
            var scrollbar = _rootNode.FindById<SpriteScrollBarNode>("scroll_bar");
            scrollableMapComponent.SetScrollBar(scrollbar);

            return scrollableMapComponent;
        }
    }
}
