/*
 * Declares internal per-city checks for collection item availability and stars progress validity.
 */
namespace BB.Features.FasterProgression.Infrastructure
{
    internal interface IFasterProgressionFacade
    {
        bool IsCollectionItemAvailable(int cityId, int itemId);

        bool IsStarsProgressValid(int cityId, int progress);
    }
}
