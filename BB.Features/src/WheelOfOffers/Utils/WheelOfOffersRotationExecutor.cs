/*
 * Plays a sound at intervals while the wheel spins. It sums the velocity from each update and
 * fires the sound action each time that sum passes MaxAngle.
 */
using System;

using BB.Features.Utils.Wheel;

using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.WheelOfOffers.Utils
{
    internal class WheelOfOffersRotationExecutor : WheelRotationExecutor
    {
        private readonly Action _soundAction;
        private const int MaxAngle = 50;
        private float _totalAngle;

        public WheelOfOffersRotationExecutor(AbstractNode rotatable, IFramePulse framePulse, Random random, Action soundAction) : base(rotatable, framePulse, random)
        {
            _soundAction = soundAction;
        }

        protected override void OnRotationUpdate(float angle, float velocity, float timeUntilStop)
        {
            // For example, a velocity of 20 per update fires on the third update (60 > 50), then
            // restarts from zero and drops the excess.
            _totalAngle += velocity;
            if (_totalAngle > MaxAngle)
            {
                _soundAction();
                _totalAngle = 0;
            }
        }
    }
}
