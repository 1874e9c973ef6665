/*
 * Shows a chef chest reward from a remotely loaded layout. The constructor sizes a remote resource
 * node and subscribes to its ViewLoaded event. Configure copies rarity, title and description from
 * the options, then sets the node's path. When the loaded view arrives, the stored values are
 * pushed into a rarity indicator and two text indicators found in the view's content. Disposal
 * removes the event subscription.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Common.Indicators;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Rewards.Views.RewardContainer.ChefChest
{
    public class ChefChestView : ContentViewBase
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;
        private readonly string _resourcePath;

        /// <summary>
        /// These are held between Configure and the ViewLoaded callback, which reads them to fill
        /// the loaded layout.
        /// </summary>
        private RewardRarity _rarity;
        private string _title;
        private string _description;

        public ChefChestView(Game game, IRemoteResourceLoader loader, Size size, string resourcePath)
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
            _rarity = options.Rarity;
            _title = options.Title;
            _description = options.Description;

            // The path is set after the fields above so that the ViewLoaded handler sees these
            // values.
            LoadResource(_resourcePath);
        }

        protected override void OnDispose()
        {
            _remoteResourceNode.ViewLoaded -= OnViewLoaded;

            base.OnDispose();
        }

        private void ConfigureView(IContentView view)
        {
            // New indicators are created on each load, bound by the ids rarity, tf_title and
            // tf_description.
            var rarityIndicator = new RarityIndicator(view.Content, "rarity");
            var titleIndicator = new TextIndicator(view.Content, "tf_title");
            var descriptionIndicator = new TextIndicator(view.Content, "tf_description");

            rarityIndicator.SetRarity(_rarity);
            titleIndicator.SetText(_title);
            descriptionIndicator.SetText(_description);
        }

        private void OnViewLoaded(RemoteResourceContentView view)
        {
            ConfigureView(view);
        }

        private void LoadResource(string path)
        {
            _remoteResourceNode.Path = path;
        }
    }
}
