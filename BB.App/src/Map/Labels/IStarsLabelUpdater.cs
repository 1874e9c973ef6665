/*
 * Updates a stars label: two set-only flags and a star count held as a long.
 */
namespace BB.App.Map.Labels
{
    public interface IStarsLabelUpdater
    {
        bool UnlockKeyVisible { set; }

        bool Completed { set; }

        void SetStars(long amount);
    }
}
