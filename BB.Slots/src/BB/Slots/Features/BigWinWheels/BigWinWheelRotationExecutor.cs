/*
 * Extends the generic wheel rotation executor with a ticker that reacts to sector boundaries and a
 * tick sound. Each rotation update checks whether the wheel angle, taken mod 360, lies within 5
 * degrees before any sector angle. Inside that band the ticker is bent back in proportion to
 * velocity, and outside it springs back by a fixed step, both clamped to [-20, 0]. RotateAsync
 * stores the sector angles that the update reads, so rotations must start through it.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Utils.Wheel;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Sounds;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Slots.Features.BigWinWheels
{
    public class BigWinWheelRotationExecutor : WheelRotationExecutor
    {
        private const float VelocityMultiplier = 3;
        
        private const float TickerActivationAngle = 5;
        private const float MaxTickerDeflection = -20;
        private const float TickerResistance = 5;
        
        private readonly AbstractNode _ticker;
        private readonly ISlotSound _tickSound;
        
        private int[] _sectorsAngles;
        private float _previousTickAngle;

        public BigWinWheelRotationExecutor(
            AbstractNode rotatable,
            AbstractNode ticker,
            ISlotSound tickSound,
            IFramePulse framePulse,
            Random random)
            : base(rotatable, framePulse, random)
        {
            _ticker = ticker;
            _tickSound = tickSound;
        }

        public override Task RotateAsync(Parameters @params)
        {
            // float.MinValue guarantees that the first boundary reached always plays a tick.
            _previousTickAngle = float.MinValue;
            _sectorsAngles = @params.SectorsAngles;
            
            return base.RotateAsync(@params);
        }

        protected override void OnRotationUpdate(float angle, float velocity, float timeUntilStop)
        {
            var playsTickSound = false;

            var rotation = angle % 360;
            foreach (var sectorAngle in _sectorsAngles)
            {
                // Example: a sector angle of 90 gives the open band (85, 90).
                if (rotation > sectorAngle - TickerActivationAngle && rotation < sectorAngle)
                {
                    // The sound plays only when the angle is more than 5 degrees from the last
                    // tick. A boundary whose band spans several frames therefore sounds once.
                    if (Math.Abs(rotation - _previousTickAngle) > TickerActivationAngle)
                    {
                        _tickSound.Play(true);
                        _previousTickAngle = rotation;
                    }

                    playsTickSound = true;
                    break;
                }
            }

            // Example: ticker at -10 with velocity 4 gives -10 - 12 = -22, clamped to -20. Outside
            // a band, the next frame gives -20 + 5 = -15.
            _ticker.TransformModel.Angle = playsTickSound
                ? MathHelper.Clamp(_ticker.TransformModel.Angle - velocity * VelocityMultiplier, MaxTickerDeflection, 0)
                : MathHelper.Clamp(_ticker.TransformModel.Angle + TickerResistance, MaxTickerDeflection, 0);
        }

        protected override void ResetTicker()
        {
            _ticker.TransformModel.Angle = 0;
        }
    }
}
