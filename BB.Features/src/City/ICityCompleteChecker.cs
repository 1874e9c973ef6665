/*
 * Checks whether a city is completed, either overall or at a given tier number.
 */
namespace BB.Features.City
{
    public interface ICityCompleteChecker
    {
        bool IsCompleted(int cityId);

        bool IsCompleted(int cityId, int tierNumber);
    }
}
