/*
 * Reparents a widget under a wrapper node so that touches are caught over the widget's current
 * bounds. The wrapper takes the widget's position and the widget is moved to the wrapper's origin,
 * so the widget's offset is not applied twice. Each update hides the tooltip while the widget is
 * hidden and refreshes the touchable area.
 */
using BB.Slots.Common.Data;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Views.Wrappers
{
    internal abstract class AbstractWidgetWrapperNode : WidgetNode
    {
        private readonly AbstractNode _widget;

        protected AbstractWidgetWrapperNode(AbstractNode widget) : base(widget.Game)
        {
            _widget = widget;
            // Detaching first is needed because a node is moved to this wrapper from another
            // parent.
            if (widget.HasParent())
                widget.RemoveFromParent(ComponentRemoveMode.Deactivating);

            AddChild(widget);
            TransformModel.Position = widget.TransformModel.Position;
            widget.TransformModel.Position = Vector2D.Zero;
            TouchableArea = widget.BoundingRect;
        }

        protected abstract void HideTooltip();

        public override void Update(GameTime time)
        {
            if (_widget.Hidden)
            {
                HideTooltip();
            }
            
            // The area is refreshed every frame so it follows changes to the widget's bounds.
            TouchableArea = _widget.BoundingRect;
            base.Update(time);
        }
    }
}
