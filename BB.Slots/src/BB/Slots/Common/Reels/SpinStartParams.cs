/*
 * Carries a spin's starting velocity and duration as plain mutable fields.
 */
using Monosyne;

namespace BB.Slots.Common.Reels
{
	public class SpinStartParams
	{
		public Vector2D Velocity;
		public float Duration;
	}
}
