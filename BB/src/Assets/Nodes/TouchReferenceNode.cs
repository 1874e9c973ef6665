/*
 * Turns UpEvents into three events by hit-testing against another node. Every UpEvent raises
 * Touch, then exactly one of TouchInside or TouchOutside, depending on whether its location lies
 * inside the reference node's bounding rect. The reference node supplies only that test and the
 * Game, and every event then continues to the base dispatch.
 */
using System;
using Monosyne;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Scene.V3;

namespace BB.Assets.Nodes {
    public class TouchReferenceNode : AbstractNode {
        public event Action<UpEvent> Touch = _ => { };
        public event Action<UpEvent> TouchInside = _ => { };
        public event Action<UpEvent> TouchOutside = _ => { };

        private readonly AbstractNode _reference;

        public TouchReferenceNode(AbstractNode reference) : base(reference.Game) {
            _reference = reference;
        }

        public override void DispatchEvent(Event e) {
            var upEvent = e as UpEvent;
            if (upEvent != null) {
                OnTouch(upEvent);
                // The hit test uses the reference's own BoundingRect, not this node's.
                if (_reference.IsInPoint(upEvent.UpTouch.Location, _reference.BoundingRect)) {
                    OnTouchInside(upEvent);
                }
                else {
                    OnTouchOutside(upEvent);
                }
            }
            base.DispatchEvent(e);
        }

        /// <summary>
        /// The On methods are virtual, so subclasses can act before raising the events or instead
        /// of it.
        /// </summary>
        protected virtual void OnTouch(UpEvent e) {
            Touch(e);
        }

        protected virtual void OnTouchInside(UpEvent e) {
            TouchInside(e);
        }

        protected virtual void OnTouchOutside(UpEvent e) {
            TouchOutside(e);
        }
    }
}
