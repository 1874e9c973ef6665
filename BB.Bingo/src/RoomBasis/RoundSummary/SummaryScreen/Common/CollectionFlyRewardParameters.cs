/*
 * Holds the values a collection fly-reward view is built from: the item id, an asset path derived
 * from that id, the view size, the validation data and the collection type. Everything is fixed at
 * construction except HasFrame, which WithFrame switches on in place. The nested Builder collects
 * the same values one setter at a time and passes them to the constructor in Build.
 */
using BB.Features.CollectionItems;
using BB.Features.City.Models;
using Monosyne;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common
{
    public class CollectionFlyRewardParameters
    {
        public readonly int Id;
        public readonly string Path;
        public readonly Size Size;
        public readonly CollectionItemValidationParameters ValidationParameters;
        public readonly CollectionType CollectionType;
        
        public CollectionFlyRewardParameters(int itemId, Size collectionViewSize, CollectionItemValidationParameters collectionItemValidationParameters,
                                             CollectionType collectionType)
        {
            Id = itemId;
            // The path depends only on the item id, so itemId 42 gives
            // dynamic/features/collections/42/collection.object.
            Path = $"dynamic/features/collections/{itemId}/collection.object";
            Size = collectionViewSize;
            ValidationParameters = collectionItemValidationParameters;
            CollectionType = collectionType;
        }

        /// <summary>
        /// Starts false and only WithFrame sets it; CollectionFlyRewardViewFactory passes it to
        /// SetItem.
        /// </summary>
        public bool HasFrame { get; private set; }

        /// <summary>
        /// Changes this instance rather than a copy and returns it for chaining, so every holder of
        /// the same object sees the frame.
        /// </summary>
        public CollectionFlyRewardParameters WithFrame()
        {
            HasFrame = true;
            return this;
        }

        /// <summary>
        /// The step-by-step form DaubToCollectState builds the parameters with. Nothing reads the
        /// finish notification it sets.
        /// </summary>
        public class Builder
        {
            private readonly int _itemId;
            private readonly Size _size;
            private CollectionItemValidationParameters _validationParameters;
            private CollectionType _collectionType;

            /// <summary>
            /// Only the item id and size are required here; validation parameters and collection
            /// type come from optional setters.
            /// </summary>
            public Builder(int itemId, Size size)
            {
                _itemId = itemId;
                _size = size;
            }

            public Builder SetValidationParameters(CollectionItemValidationParameters validationParameters)
            {
                _validationParameters = validationParameters;
                return this;
            }

            public Builder SetCityCollectionType(CollectionType collectionType)
            {
                _collectionType = collectionType;
                return this;
            }

            public Builder SetNotifyFinish(bool notifyFinish) => this;

            /// <summary>
            /// A setter that was never called leaves its default: null validation parameters or the
            /// default CollectionType value. Builder has no frame setter, so HasFrame is false on
            /// its result until WithFrame is called.
            /// </summary>
            public CollectionFlyRewardParameters Build() => new CollectionFlyRewardParameters(_itemId, _size, _validationParameters, _collectionType);
        }
    }
}
