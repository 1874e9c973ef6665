/*
 * Builds framed collection item views, either from the shared UI factory or from an object in a
 * slot package. Both paths then set the new label and add an item view loaded remotely from a path
 * built from the item id. The remote node is sized to the frame when the frame size is nonzero and
 * otherwise keeps its own bounds.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Slots.Common.Views;
using Monosyne;

namespace BB.Slots.Features.Common.Views
{
    internal class FramedCollectionItemViewFactory : IFramedCollectionItemViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly ISlotViewsFactory _slotViewsFactory;
        private readonly IRemoteResourceLoader _remoteResourceLoader;

        public FramedCollectionItemViewFactory(IUiFactory uiFactory, ISlotViewsFactory slotViewsFactory, IRemoteResourceLoader remoteResourceLoader)
        {
            _uiFactory = uiFactory;
            _slotViewsFactory = slotViewsFactory;
            _remoteResourceLoader = remoteResourceLoader;
        }

        public TView CreateShared<TView>(int itemId, bool isNew) where TView : ICollectionItemFrameView
        {
            var frame = _uiFactory.Create<TView>(true);
            Adjust(frame, itemId, isNew);

            return frame;
        }

        public TView CreateCustom<TView>(int itemId, bool isNew, SlotPackages package, string objectPath, params object[] args) where TView : ICollectionItemFrameView
        {
            var frame = _slotViewsFactory.CreateAndInitialize<TView>(package, objectPath, args);
            Adjust(frame, itemId, isNew);

            return frame;
        }

        private void Adjust(ICollectionItemFrameView frame, int itemId, bool isNew)
        {
            frame.ToggleNewLabel(isNew);
            
            // Example: item 42 gives dynamic/features/collections/42/collection.object.
            var path = $"dynamic/features/collections/{itemId}/collection.object";
            var collectionItemView = CreateRemoteRewardView(path, frame.Size, frame.Content.Game);
            frame.AddItem(collectionItemView);
        }
        
        private RemoteResourceNode<ICollectionItemView> CreateRemoteRewardView(string path, Size size, Game game)
        {
            var rewardViewNode = new RemoteResourceNode<ICollectionItemView>(game, _remoteResourceLoader);

            // A zero size leaves BoundingRect unset, so the remote node keeps its default bounds.
            if (!size.IsValueZero())
            {
                rewardViewNode.BoundingRect = new Rectangle(size);
            }

            rewardViewNode.Path = path;

            return rewardViewNode;
        }
    }
}
