/*
 * Restricts pointer input to the area of a target widget by installing a FocusedNodeFilter on
 * itself, which consults IsFocused (always true) and IsInFocus (false when there is no target).
 */
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.MonosyneExt.Scene.Focus
{
    public class FocusNode : ControlNode, IFocus
    {
        private readonly WidgetNode _target;

        public FocusNode(Game game, WidgetNode target) : base(game)
        {
            EventFilters.Add(new FocusedNodeFilter(this));
            _target = target;
        }

        public bool IsFocused()
        {
            return true;
        }

        public bool IsInFocus(Point point)
        {
            return _target != null && _target.IsInPoint(point);
        }
    }
}
