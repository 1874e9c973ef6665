/*
 * Creates a docks Item for a chef from a data model and a timer, which may be null.
 */
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.Chef.External.FeaturedDocks
{
    internal interface IChefFeaturedDocksItemsFactory
    {
        Item Create(int chefId, FeaturedDocksDataModel dataModel, long? timer);
    }
}
