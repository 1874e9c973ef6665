/*
 * Second-chance data handed from the factory to the controller.
 */
namespace BB.Features.SecondChance.Models
{
    internal class SecondChanceFeatureModel
    {
        internal SecondChanceCollectionItemInfo[] CollectionItems;
    }
}
