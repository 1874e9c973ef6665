using BB.Features.CollectionItems;
using BB.Features.City.Models;
using Monosyne;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common
{
    /// <summary>
    /// Holds the data needed to build and check one collection item that flies onto the summary
    /// screen.
    /// </summary>
    public class CollectionFlyRewardParameters
    {
        public readonly int Id;
        public readonly string Path;
        public readonly Size Size;
        public readonly CollectionItemValidationParameters ValidationParameters;
        public readonly CollectionType CollectionType;
        
        public CollectionFlyRewardParameters(int id, Size size, CollectionItemValidationParameters validationParameters,
                                             CollectionType collectionType)
        {
            Id = id;
            // The asset path comes from the item id, so id 7 loads
            // "dynamic/features/collections/7/collection.object".
            Path = $"dynamic/features/collections/{id}/collection.object";
            Size = size;
            ValidationParameters = validationParameters;
            CollectionType = collectionType;
        }

        public bool HasFrame { get; private set; }

        /// <summary>
        /// Changes this instance in place and returns it, so the call can be chained.
        /// </summary>
        public CollectionFlyRewardParameters WithFrame()
        {
            HasFrame = true;
            return this;
        }
    }
}
