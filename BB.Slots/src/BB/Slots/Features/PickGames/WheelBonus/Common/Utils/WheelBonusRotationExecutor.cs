/*
 * Plays a tick sound while the wheel spins, each time its angle comes within a few degrees of a
 * sector angle. RotateAsync must store the sector angles from the parameters before it hands off
 * to the base rotation. OnRotationUpdate then checks against them on every update.
 */
using System;
using System.Linq;
using BB.Features.Utils.Wheel;
using BB.Slots.Common.Sounds;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.WheelBonus.Common.Utils
{
	internal class WheelBonusRotationExecutor : WheelRotationExecutor
	{
		private const float TickActivationAngle = 5f;

		private int[] _sectorsAngles;

		private readonly ISlotSound _tickSound;

		public WheelBonusRotationExecutor(AbstractNode rotatable, IFramePulse framePulse, Random random, ISlotSound tickSound) : base(rotatable, framePulse, random)
		{
			_tickSound = tickSound;
		}

		protected override void OnRotationUpdate(float angle, float velocity, float timeUntilStop)
		{
			var clampedAngle = angle % 360f;
			// For example, an angle of 725 reduces to 5, and a sector at 8 is 3 degrees away,
			// under the 5 degree limit, so the tick plays.
			var haveEntered = _sectorsAngles.Any(a => Math.Abs(a - clampedAngle) < TickActivationAngle);
			if (haveEntered)
			{
				_tickSound.Play(false);
			}

			base.OnRotationUpdate(angle, velocity, timeUntilStop);
		}

		public override System.Threading.Tasks.Task RotateAsync(Parameters @params)
		{
			_sectorsAngles = @params.SectorsAngles;

			return base.RotateAsync(@params);
		}
	}
}
