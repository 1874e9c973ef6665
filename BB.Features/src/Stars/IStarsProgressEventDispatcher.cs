/*
 * Dispatches stars as a long amount and progress as an int for a city.
 */
namespace BB.Features.Stars
{
    public interface IStarsProgressEventDispatcher
    {
        void GiveStars(int cityId, long amount);
        void GiveProgress(int cityId, int progress);
    }
}
