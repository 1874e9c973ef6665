/*
 * Shared base for missing-sticker reward views that load their layout remotely. Configure copies
 * the album set id, rarity and description from the options into protected fields, then sets the
 * remote node's path. When the node raises ViewLoaded, the loaded view is passed to the subclass's
 * ConfigureView, which reads those fields. Dispose removes the event subscription.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Rewards.Views.RewardContainer.MissingSticker
{
    public abstract class MissingStickerViewBase : ContentViewBase, IMissingStickerView
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;
        private readonly string _resourcePath;
        /// <summary>
        /// Subclasses treat an AlbumSetId of 0 as having no album set.
        /// </summary>
        protected int AlbumSetId;
        protected RewardRarity Rarity;
        protected string Description;

        public MissingStickerViewBase(Game game, IRemoteResourceLoader loader, Size size, string resourcePath)
        {
            _resourcePath = resourcePath;

            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(game, loader, true);
            _remoteResourceNode.BoundingRect = new Rectangle(size);
            _remoteResourceNode.ViewLoaded += OnViewLoaded;
        }

        public override ContainerNode Content
        {
            get { return _remoteResourceNode; }
        }

        public void Configure(RewardContainerOptions options)
        {
            AlbumSetId = options.AlbumSetId;
            Rarity = options.Rarity;
            Description = options.Description;

            // The path is set after the fields so that ConfigureView reads the values from this
            // call.
            LoadResource(_resourcePath);
        }

        protected override void OnDispose()
        {
            _remoteResourceNode.ViewLoaded -= OnViewLoaded;

            base.OnDispose();
        }

        private void OnViewLoaded(RemoteResourceContentView view)
        {
            ConfigureView(view);
        }

        private void LoadResource(string path)
        {
            _remoteResourceNode.Path = path;
        }

        protected abstract void ConfigureView(RemoteResourceContentView view);
    }
}
