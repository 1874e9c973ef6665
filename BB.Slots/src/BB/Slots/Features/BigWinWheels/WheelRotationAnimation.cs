/*
 * Drives the wheel angle frame by frame through the Acceleration, Rotation, Braking and Stop
 * phases, subscribed to the frame pulse from construction until Dispose. Run starts the spin.
 * StopAsync stores a target angle and returns a task that completes on reaching Stop. Each frame,
 * Update picks the phase from elapsed time and the stop flag, GetNewValue advances the angle, and
 * SetValue writes it and raises WheelUpdate. Entering Braking through the property setter computes
 * the braking distance and duration once.
 */
using System;
using System.Threading.Tasks;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.Slots.Features.BigWinWheels
{
    internal class WheelRotationAnimation : IDisposable
    {
        private const int FullCircleDegrees = 360;
        private const float MinTotalRotationDuration = 200f;
        /// <summary>
        /// Top speed in degrees per unit of frame time.
        /// </summary>
        private const float MaxVelocity = 0.48f;

        /// <summary>
        /// Length of the ease-in phase, in frame-time units.
        /// </summary>
        private const float AccelerationDuration = 200;
        
        private readonly IFramePulse _pulse;
        private readonly AbstractNode _wheel;
        private readonly float _stopDelay;
        
        private float _brakingDuration = 1000;
        private bool _stop;
        private float _elapsed;
        private float _endValue;
        private float _brakeDelta;
        private float _brakingAccum;
        private float _brakeStartAngle;
        private float _velocity;

        private RotationPhase _currentPhase;

        private TaskCompletionSource<Unit> _stopTaskCompletionSource;

        /// <summary>
        /// The empty default handler keeps Invoke from ever seeing a null delegate.
        /// </summary>
        public event Action<float, float, float> WheelUpdate = (a, b, c) => { };

        public WheelRotationAnimation(IFramePulse pulse, AbstractNode wheel, float stopDelay = 0)
        {
            _pulse = pulse;
            _wheel = wheel;
            _stopDelay = stopDelay;

            _pulse.FramePulsate += FramePulsate;

            // Starting in Stop makes FramePulsate do nothing until Run is called.
            _currentPhase = RotationPhase.Stop;
        }

        private RotationPhase CurrentPhase
        {
            get => _currentPhase;
            set
            {
                // Repeated assignments of the same phase return early, so braking setup runs only
                // on the transition and not on every braking frame.
                if (_currentPhase == value)
                    return;

                _currentPhase = value;

                switch (_currentPhase)
                {
                    case RotationPhase.Braking:
                        var threeOneBasedAngle = Get360BasedAngle(_wheel.TransformModel.Angle);

                        // Two extra turns are added to the target. Example: target 90 with the
                        // wheel at 30 gives _endValue 810, a delta of 780 and a duration of 3 *
                        // 780 / 0.48 = 4875.
                        _endValue += 720f;
                        _brakingAccum = 0;
                        _brakeStartAngle = _wheel.TransformModel.Angle;
                        _brakeDelta = _endValue - threeOneBasedAngle;
                        // The factor 3 matches the quadratic ease: speed falling as 1 - ease
                        // averages about one third of MaxVelocity, so this duration covers roughly
                        // _brakeDelta. The clamp in GetNewValue holds the final angle.
                        _brakingDuration = 3 * _brakeDelta / MaxVelocity;

                        break;

                    case RotationPhase.Stop:
                        if (_stopTaskCompletionSource != null)
                        {
                            // Completes the StopAsync task once and clears it, so a later Stop
                            // transition cannot set its result again.
                            _stopTaskCompletionSource.SetResult(Unit.Nothing);
                            _stopTaskCompletionSource = null;
                        }

                        break;
                }
            }
        }

        public void Run()
        {
            CurrentPhase = RotationPhase.Acceleration;
        }

        /// <summary>
        /// Writing _currentPhase directly bypasses the setter, so a task returned by an earlier
        /// StopAsync is dropped without being completed.
        /// </summary>
        public void Reset()
        {
            _elapsed = 0;
            _stop = false;
            _brakingAccum = 0;
            _stopTaskCompletionSource = null;
            _currentPhase = RotationPhase.Stop;
            _wheel.TransformModel.Angle = 0;
        }

        public Task StopAsync(float angle)
        {
            _stopTaskCompletionSource = new TaskCompletionSource<Unit>();
            _stop = true;
            // Only the angle mod 360 is kept here; the extra turns are added when braking begins.
            _endValue = angle % FullCircleDegrees;
            return _stopTaskCompletionSource.Task;
        }

        private void FramePulsate(float frameTime)
        {
            if (CurrentPhase != RotationPhase.Stop)
            {
                // Update receives the elapsed time before this frame, so the first frame sees 0
                // and falls in Acceleration.
                var fullElapsed= _elapsed + frameTime;
                Update(_elapsed, frameTime);
                _elapsed = fullElapsed;
            }
            else if (CurrentPhase == RotationPhase.Stop)
            {
                _elapsed = 0;
            }
        }

        private void Update(float elapsedTime, float lastUpdateTime)
        {
            if (elapsedTime <= AccelerationDuration)
            {
                CurrentPhase = RotationPhase.Acceleration;
            }
            else if (elapsedTime > AccelerationDuration && (elapsedTime < AccelerationDuration + _stopDelay || !_stop))
            { 
                CurrentPhase = RotationPhase.Rotation;
            }
            else if (_stop && _brakingAccum <= _brakingDuration)
            { 
                CurrentPhase = RotationPhase.Braking;
            }
            else
            { 
                // Entering Stop clears the flag and accumulator, while SetValue below still runs
                // so listeners get a final update with velocity 0.
                CurrentPhase = RotationPhase.Stop;
                _stop = false;
                _brakingAccum = 0;
            }

            SetValue(GetNewValue(elapsedTime, lastUpdateTime));
        }

        private float GetNewValue(float elapsedtime, float lastupdatetime)
        {
            switch (CurrentPhase)
            {
                case RotationPhase.Acceleration:
                    // The step is scaled by an ease-in of the acceleration fraction, so speed
                    // ramps from 0 toward MaxVelocity over 200 units.
                    var deltaAcceleration = MaxVelocity * lastupdatetime * Quad.EaseInOnUnitInterval(elapsedtime / AccelerationDuration);
                    _velocity = deltaAcceleration;
                    return _wheel.TransformModel.Angle + deltaAcceleration;

                case RotationPhase.Rotation:
                    var deltaRotation = MaxVelocity * lastupdatetime;
                    _velocity = deltaRotation;
                    return _wheel.TransformModel.Angle + deltaRotation;

                case RotationPhase.Braking:
                    // Progress is taken from the accumulator before this frame's time is added.
                    var deltaBraking = MaxVelocity * lastupdatetime * (1 - Quad.EaseOutOnUnitInterval(_brakingAccum/_brakingDuration));
                    var value = _wheel.TransformModel.Angle + deltaBraking;

                    _brakingAccum += lastupdatetime;
                    _velocity = deltaBraking;
                    // The upper bound is the absolute start angle plus the delta, which lands on
                    // the target angle mod 360.
                    return MathHelper.Clamp(value, 0, _brakeStartAngle + _brakeDelta);

                case RotationPhase.Stop:
                    _velocity = 0;
                    return _wheel.TransformModel.Angle;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void SetValue(float value)
        {
            _wheel.TransformModel.Angle = value;
            // The third argument is the remaining braking time, or -1 outside braking.
            WheelUpdate.Invoke(_wheel.TransformModel.Angle, _velocity, CurrentPhase != RotationPhase.Braking
                ? -1
                : _brakingDuration - _brakingAccum);
        }

        private static float Get360BasedAngle(float angle)
        {
            return angle % FullCircleDegrees;
        }

        public void Dispose()
        {
            _pulse.FramePulsate -= FramePulsate;
        }

        private enum RotationPhase
        {
            Acceleration,
            Rotation,
            Braking,
            Stop,
        }
    }
}
