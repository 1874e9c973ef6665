/*
 * Map scroll behavior that stops the content from moving past a fixed offset, both while dragging
 * and during deceleration. The limit is stored negated. For example, maxOffset 500 is stored as
 * -500, so leftward moves are ignored once position.X is at or below -500. A deceleration that
 * crosses -500 is pinned there, its acceleration is zeroed, it is reported to OnChangePosition
 * with X flipped back to 500, and it ends.
 */
using Monosyne;
using Monosyne.Scene;

namespace BB.Bingo.RoomModules.CatchAndFire.ScrollableMap
{
    internal class CatchAndFireScrollableBehavior : BounceableScrollBehavior
    {
        #region Members

        private readonly float _maxOffset;

        #endregion

        #region Constructors

        public CatchAndFireScrollableBehavior(float maxOffset, IFramePulse pulse) : base(pulse)
        {
            _maxOffset = -maxOffset;
            Damping = 4f;
            Resistance = 0f;
        }

        #endregion

        #region ScrollBehavior

        public override void Move(Vector2D position, float dx, float dy, float dt)
        {
            if (dx < 0 && _maxOffset >= position.X)
            {
                return;
            }

            base.Move(position, dx, dy, dt);
        }

        protected override bool Decelerate(float dt, in Vector2D delta, in Vector2D currPos, in Vector2D acceleration,
                                           out Vector2D newPos, out Vector2D newAccel)
        {
            var finished = base.Decelerate(dt, in delta, in currPos, in acceleration, out newPos, out newAccel);

            if (newPos.X <= _maxOffset)
            {
                newPos = new Vector2D(_maxOffset, newPos.Y);
                newAccel = Vector2D.Zero;
                OnChangePosition(new Vector2D(-newPos.X, newPos.Y));
                return true;
            }

            return finished;
        }

        #endregion
    }
}
