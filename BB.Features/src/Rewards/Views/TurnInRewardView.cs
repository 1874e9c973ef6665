/*
 * Shows a turn-in reward element loaded from the scene resource named in the attribute and pops up
 * a tooltip when it is tapped. InitializeComponents finds the touch_element widget, and the
 * constructor creates the tooltip and subscribes to that widget's events. OnDispose disposes the
 * tooltip created in the constructor.
 */
namespace BB.Features.Rewards.Views
{
    using BB.Assets;
    using Monosyne;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.TextNodes;
    using Monosyne.Scene.V3.Widgets;
    using PackageAttributes;

    [SceneResource("builtin/features/elements/rewards", "gold_plus.object")]
    public class TurnInRewardView
        : UiControl, ITurnInRewardView
    {
        private readonly TurnInRewardTooltip _tooltip;
        private WidgetNode _touch_element;

        public TurnInRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
            : base(rootNode, contentManager)
        {
            _tooltip    = uiFactory.Create<TurnInRewardTooltip>(true);
            // _touch_element must be non-null at this point, and it is assigned only in
            // InitializeComponents.
            _touch_element.EventOccured += OnEventOccured;
        }

        protected override void OnDispose()
        {
            _tooltip.Dispose();
        }
        
        private void OnEventOccured(ContainerNode containerNode, Monosyne.Events.Event @event)
        {
            var eventUp = @event as Monosyne.Events.UpEvent;

            // The tooltip opens only for release events whose point lies inside the touch element,
            // and it is placed at that same point.
            if (eventUp != null)
            {
                if (_touch_element.IsInPoint(eventUp.UpTouch.Location))
                {
                    _tooltip.ShowInWorldPosition(Content, new Vector2D(eventUp.UpTouch.Location));
                }
            }
        }

        protected override void InitializeComponents()
        {
            _touch_element = _rootNode.FindById<WidgetNode>("touch_element");
            base.InitializeComponents();
        }
    }
}
