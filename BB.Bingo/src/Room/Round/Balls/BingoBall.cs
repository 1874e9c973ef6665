/*
 * A ball scheduled for a round: its number, whether it is a fast ball, and the round time in
 * milliseconds at which it is due to be pushed.
 */
namespace BB.Bingo.Room.Round.Balls
{
    using Features.Common;
    using Utils;

    public class BingoBall
    {
        public readonly int Number;
        public readonly bool IsFast;

        public double PushTimeMs { get; private set; }

        public BingoBall(int number, bool isFast, double pushTimeMs)
        {
            Number = number;
            IsFast = isFast;
            PushTimeMs = pushTimeMs;
        }

        /// <summary>
        /// Moves the due time later by timeMs; for example, 12000 plus a 3000 ms round freeze gives
        /// 15000.
        /// </summary>
        public void AddPushTime(int timeMs)
        {
            PushTimeMs += timeMs;
        }

        public override string ToString()
        {
            return new ClassDescriptionBuilder().AutoDescribe(this, true).Build();
        }
    }
}
