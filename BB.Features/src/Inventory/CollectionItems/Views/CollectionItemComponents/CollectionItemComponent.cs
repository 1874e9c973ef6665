/*
 * Wraps the collection-item placeholder of a scene. The placeholder is detached from its parent
 * with its position kept and given draw order 1. A remote-resource node wrapped in a
 * shadow-and-glow node sits inside it, so the item art is loaded remotely and drawn with that
 * effect. SetConfigOptions should come before SetData, because SetData recolours the placeholder
 * only when the CollectionItem flag has made it visible. Each view the loader produces is
 * forwarded to CollectionViewLoaded listeners.
 */
using System;
using BB.Assets.Download;
using BB.Features.Inventory.CollectionItems.Models;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using XLog;
using BB.Assets;

namespace BB.Features.Inventory.CollectionItems.Views.CollectionItemComponents
{
    internal sealed class CollectionItemComponent : IDisposable
    {
        private const int DrawOrder = 1;

        private static readonly Logger Log = LogManager.Default.GetLogger("CollectionItemComponent", null);

        private readonly ContainerNode _collectionPlaceholder;
        private readonly RemoteResourceNode<ICollectionItemView> _remoteResourceNode;
        private readonly ColorCorrectionNode _collectionPlaceholderControl;

        private CollectionItemViewOptions _config;

        /// <summary>
        /// Starts with an empty handler so the Invoke in the constructor's forwarding lambda works
        /// even when nobody has subscribed.
        /// </summary>
        public event Action<ICollectionItemView> CollectionViewLoaded = a => { };

        #region properties

        public AbstractNode View => _collectionPlaceholderControl;

        #endregion properties

        public CollectionItemComponent(AbstractNode rootNode, IRemoteResourceLoader remoteResourceLoader)
        {
            _collectionPlaceholderControl = rootNode.FindByIdAndVerify<ColorCorrectionNode>("collection_placeholder_cont");
            _collectionPlaceholder = _collectionPlaceholderControl.FindByIdAndVerify<ContainerNode>("collection_placeholder");

            // Detached so the owner can place this node separately through View, with a fixed draw
            // order among the sibling components.
            _collectionPlaceholderControl.RemoveFromParentSavingPosition();
            _collectionPlaceholderControl.DrawOrder = DrawOrder;

            // The loader gets the placeholder's bounding rect so loaded content occupies the same
            // area.
            _remoteResourceNode = new RemoteResourceNode<ICollectionItemView>(rootNode.Game, remoteResourceLoader, true) {
                BoundingRect = _collectionPlaceholder.BoundingRect
            };

            _remoteResourceNode.ViewLoaded += view => CollectionViewLoaded.Invoke(view);

            var itemShadowNode = new ShadowAndGlowEffectNode(rootNode.Game);
            itemShadowNode.SetView(_remoteResourceNode);
            itemShadowNode.AddOwnership(_remoteResourceNode);

            _collectionPlaceholder.AddChild(itemShadowNode);
        }

        #region API

        public void SetConfigOptions(CollectionItemViewOptions config)
        {
            _config = config;
            _collectionPlaceholderControl.Visible = (_config & CollectionItemViewOptions.CollectionItem) != 0;
        }

        public void SetCollectionItem(IContentView itemView)
        {
            // Clears every current child of the placeholder, including the shadow node added in
            // the constructor, so after this call the given view replaces the remotely loaded art.
            _collectionPlaceholder.RemoveAllChildren(ComponentRemoveMode.DisposeAndRemoveOwnership);
            _collectionPlaceholder.AddChild(itemView);
        }

        public void SetData(CollectionItemViewModel viewModel)
        {
            _remoteResourceNode.Path = viewModel.ResourcePath;
            _remoteResourceNode.SetIdIfEmpty("collection_item_id", viewModel.ItemId);

            // A lambda, so the position is read whenever the model calls it rather than now; the
            // model keeps a reference to this component's loader node.
            viewModel.GetViewPosition = () => _remoteResourceNode.TransformModel.WorldTransform.Position;

            // The colour is applied only if SetConfigOptions has already made the placeholder
            // visible; calling this first leaves the colour unchanged.
            if (_collectionPlaceholderControl.Visible) {
                _collectionPlaceholder.TransformModel.Color = GetForegroundColor(viewModel);
            }
        }

        #endregion API

        public void Dispose()
        {
            _collectionPlaceholderControl.Dispose();
        }

        /// <summary>
        /// Black marks a missing item. Example: with ShowBasedOnAmount set, ItemAmount 0 gives
        /// Black and 3 gives White; without it, IsItemCollected alone decides.
        /// </summary>
        private static Color GetForegroundColor(CollectionItemViewModel viewModel)
        {
            if (viewModel.ShowBasedOnAmount) {
                return viewModel.ItemAmount <= 0 ? Color.Black : Color.White;
            }

            return !viewModel.IsItemCollected ? Color.Black : Color.White;
        }
    }
}
