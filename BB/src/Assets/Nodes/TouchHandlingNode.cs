/*
 * Marks every AbstractTouchEvent as accepted before running the base dispatch, while other events
 * pass through unchanged.
 */
using Monosyne;
using Monosyne.Events;
using Monosyne.Scene.V3;

namespace BB.Assets.Nodes {
    public class TouchHandlingNode : ContainerNode {
        public TouchHandlingNode(Game game, int capacity = 0) : base(game, capacity) {
        }

        public override void DispatchEvent(Event e) {
            if (e is AbstractTouchEvent) {
                e.Accept();
            }
            base.DispatchEvent(e);
        }
    }
}
