/*
 * Updates a garden indicator from ready-for-collecting and ready-for-watering flags.
 */
namespace BB.Features.Chef.External.FeaturedDocks
{
    internal interface IChefDockIconGardenIndicatorComponent
    {
        void Update(bool isReadyForCollecting, bool isReadyForWatering);
    }
}
