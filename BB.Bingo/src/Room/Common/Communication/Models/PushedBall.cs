/*
 * Immutable pairing of a ball number with its push delay.
 */
namespace BB.Bingo.Room.Common.Communication.Models
{
	public class PushedBall
	{
		public readonly int Ball;
		public readonly double PushDelay;

		public PushedBall(int ball, double pushDelay)
		{
			Ball = ball;
			PushDelay = pushDelay;
		}
	}
}
