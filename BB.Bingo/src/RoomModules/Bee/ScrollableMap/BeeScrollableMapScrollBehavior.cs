/*
 * Manual scroll behaviour for the map that keeps the bounce scrolling of its base type but stops
 * at a fixed limit. That limit is the offset of the map's maximum progress, passed in by
 * BeeScrollableMapComponent.
 */
using Monosyne;
using Monosyne.Scene;

namespace BB.Bingo.RoomModules.Bee.ScrollableMap
{
    internal class BeeScrollableMapScrollBehavior : BounceableScrollBehavior
    {
        private readonly float _maxOffset;

        public BeeScrollableMapScrollBehavior(float maxOffset, IFramePulse pulse) : base(pulse)
        {
            // Stored negated, and the position reported on clamping negates Y back.
            _maxOffset = -maxOffset;
            Damping = 4;
            Resistance = 0;
        }

        protected override bool Decelerate(float dt, in Vector2D delta, in Vector2D currPos, in Vector2D acceleration,
            out Vector2D newPos, out Vector2D newAccel)
        {
            var finished = base.Decelerate(dt, delta, currPos, acceleration, out newPos, out newAccel);
            // Deceleration that reaches or passes the limit is clamped to it, its acceleration is
            // cleared, and the deceleration is reported as finished.
            if (newPos.Y >= _maxOffset)
            {
                newPos = new Vector2D(newPos.X, _maxOffset);
                newAccel = Vector2D.Zero;
                OnChangePosition(new Vector2D(newPos.X, -newPos.Y));
                return true;
            }

            return finished;
        }

        public override void Move(Vector2D position, float dx, float dy, float dt)
        {
            // A drag with positive dy at or past the limit cancels any running motion before the
            // base move.
            if (dy > 0 && _maxOffset <= position.Y)
            {
                this.Cancel();
            }

            base.Move(position, dx, dy, dt);
        }
    }
}
