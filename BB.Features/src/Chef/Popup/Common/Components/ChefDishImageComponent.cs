/*
 * Shows a remote dish image inside the "dish_placeholder" node. It keeps one current view node and
 * reuses nodes from an external cache keyed by image path, creating and caching a new node on a
 * miss. SetCache must be called before SetDishImage.
 */
using System;
using BB.Assets.Download;
using BB.Features.Chef.Infrastructure.Cache;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.Components
{
    internal class ChefDishImageComponent : IChefDishImageComponent, IDisposable
    {
        private readonly IRemoteResourceLoader _loader;
        private readonly ContainerNode _dishPlaceholder;

        private RemoteResourceNode<RemoteResourceContentView> _dishView;
        /// <summary>
        /// Supplied later through SetCache. SetDishImage dereferences it without a null check.
        /// </summary>
        private IRemoteResourceNodesCache _dishCache;

        public ChefDishImageComponent(ContainerNode rootNode, IRemoteResourceLoader loader)
        {
            _loader = loader;
            _dishPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("dish_placeholder");
        }

        public void SetCache(IRemoteResourceNodesCache cache) => _dishCache = cache;

        public void SetDishImage(string imagePath)
        {
            // The old view is detached before a new one is looked up, so the placeholder holds one
            // dish at a time.
            if (_dishView != null)
                _dishPlaceholder.RemoveChild(_dishView, ComponentRemoveMode.DetachImmediately);

            // On a cache hit the stored node is reused. On a miss a new node is built and stored
            // under the same path, so later calls with that path reuse it.
            if (!_dishCache.TryGetValue(imagePath, out _dishView))
            {
                _dishView = CreateDishView(imagePath);
                _dishCache[imagePath] = _dishView;
            }

            // A cached node may still have another parent, so it is detached before being added
            // here.
            _dishView.RemoveFromParentSafe();
            _dishPlaceholder.AddChild(_dishView);
        }

        private RemoteResourceNode<RemoteResourceContentView> CreateDishView(string imagePath)
        {
            // The new node takes the placeholder's bounding rect and the given path.
            return new RemoteResourceNode<RemoteResourceContentView>(_dishPlaceholder.Game, _loader)
            {
                BoundingRect = _dishPlaceholder.BoundingRect,
                Path = imagePath
            };
        }

        /// <summary>
        /// Dispose only detaches the current view. Cached nodes stay in the cache.
        /// </summary>
        public void Dispose() => _dishView.RemoveFromParentSafe();
    }
}
