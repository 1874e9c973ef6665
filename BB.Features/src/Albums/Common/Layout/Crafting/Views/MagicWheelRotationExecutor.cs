/*
 * Drives the wheel's ticker arrow while the base rotation executor spins the sectors. On each
 * rotation update it checks whether the wheel is just before a sector boundary. If it is, the
 * ticker is kicked back and a click plays; otherwise the ticker drifts back toward rest.
 * RotateAsync must store the sector boundaries before the base rotation starts, since every update
 * reads them.
 */
using BB.Features.Utils.Wheel;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using System;
using System.Threading.Tasks;
using Monosyne.Scene.Components;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    public class MagicWheelRotationExecutor : WheelRotationExecutor
    {
        /// <summary>
        /// Scales the wheel's velocity into a ticker kick in degrees when a boundary is hit.
        /// </summary>
        private const float VelocityMultiplier = 20f;
        /// <summary>
        /// Width in degrees of the window just before each boundary that counts as a hit.
        /// </summary>
        private const float TickerActivationAngle = 5f;
        private const float MaxTickerDeflection = 45f;
        private const float TickerResistance = 5f;

        private readonly AbstractNode _ticker;
        private readonly ControlNode _tickerSound;
        private int[] _sectorsAngles;

        public MagicWheelRotationExecutor(AbstractNode rotatable,
                                          AbstractNode ticker,
                                          ControlNode tickerSound,
                                          IFramePulse framePulse) : base(rotatable,
                                                                         framePulse,
                                                                         rotatable.Game.Random)
        {
            _ticker = ticker;
            _tickerSound = tickerSound;
        }

        public override Task RotateAsync(Parameters @params)
        {
            // Stored before the base rotation starts because OnRotationUpdate iterates this array
            // on every update.
            _sectorsAngles = @params.SectorsAngles;
            return base.RotateAsync(@params);
        }

        protected override void OnRotationUpdate(float angle, float velocity, float timeUntilStop)
        {
            bool intersectingSector = false;
            float angleMod = angle % 360;
            foreach (var sectorAngle in _sectorsAngles)
            {
                // A boundary at 315 gives the window (310, 315), so an angleMod of 312 matches;
                // the loop stops at the first match, so one update plays at most one click.
                if (angleMod > sectorAngle - TickerActivationAngle && angleMod < sectorAngle)
                {
                    intersectingSector = true;
                    PlayTickerSound();
                    break;
                }
            }

            float desiredAngle;
            if (intersectingSector)
            {
                // A hit pushes the ticker against the spin: with velocity 2 it moves 40 degrees,
                // and the clamp below then limits it.
                desiredAngle = _ticker.TransformModel.Angle - velocity * VelocityMultiplier;
            }
            else
            {
                // With no hit, the ticker moves 5 degrees per update in the spin's direction, back
                // toward 0.
                desiredAngle = _ticker.TransformModel.Angle + Math.Sign(velocity) * TickerResistance;
            }

            // Positive velocity keeps the ticker in [-45, 0] and any other velocity in [0, 45], so
            // it leans only one way for a given direction; from -40, a quiet update gives -35.
            _ticker.TransformModel.Angle = Math.Sign(velocity) > 0 ? 
                MathHelper.Clamp(desiredAngle, -MaxTickerDeflection,0) : 
                MathHelper.Clamp(desiredAngle, 0, MaxTickerDeflection);
        }

        protected override void ResetTicker()
        {
            _ticker.TransformModel.Angle = 0f;
        }

        private void PlayTickerSound()
        {
            // Going through "off" first makes each call a fresh transition into "on", so repeated
            // hits enter "on" again instead of staying there.
            _tickerSound.ToState("off");
            _tickerSound.ToState("on");
        }
    }
}
