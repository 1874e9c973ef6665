/*
 * Scene node that accepts pointer events whose touch location lies inside its bounding rectangle
 * instead of dispatching them further; any other event, or a pointer outside that rectangle, goes
 * to the base dispatch.
 */
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.V3;

namespace BB.Assets.Nodes
{
    public class BlockPointerEventsNode : AbstractNode
    {
        public BlockPointerEventsNode(Game game) : base(game)
        {
        }
        
        public override void DispatchEvent(Event e)
        {
            if (e is AbstractPointerEvent pointer && IsInPoint(pointer.Touch.Location, BoundingRect))
                e.Accept();
            else
                base.DispatchEvent(e);
        }
    }
}
