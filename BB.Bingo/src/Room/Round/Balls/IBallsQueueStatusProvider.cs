/*
 * Reports, through a single method, whether the balls queue is empty.
 */
namespace BB.Bingo.Room.Round.Balls
{
    public interface IBallsQueueStatusProvider
    {
        bool IsEmpty();
    }
}
