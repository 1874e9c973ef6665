/*
 * Fills a remotely loaded reward layout with rarity, title and description. Configure keeps the
 * options and then sets the remote node's path. The ViewLoaded handler reads those options to
 * switch the rarity state holder and set two text nodes. Subclasses can override OnViewLoaded to
 * change how the loaded view is filled.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Rewards.Views.RewardContainer.CustomAsset
{
    public class CustomAssetView : ContentViewBase
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;
        private readonly string _resourcePath;

        public CustomAssetView(Game game, IRemoteResourceLoader loader, Size size, string resourcePath)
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

        /// <summary>
        /// This stays null until Configure runs, and OnViewLoaded refuses to proceed without it.
        /// </summary>
        protected RewardContainerOptions Options { get; private set; }

        public void Configure(RewardContainerOptions options)
        {
            Options = options;

            _remoteResourceNode.Path = _resourcePath;
        }

        protected override void OnDispose()
        {
            _remoteResourceNode.ViewLoaded -= OnViewLoaded;

            base.OnDispose();
        }

        protected virtual void OnViewLoaded(RemoteResourceContentView view)
        {
            // A load that yields no content, or one that arrives before Configure, is reported by
            // throwing rather than left half-filled.
            if (view.Content == null)
            {
                throw new ArgumentNullException("Content");
            }

            if (Options == null)
            {
                throw new ArgumentNullException("Options");
            }

            UpdateRarity(view.Content);
            UpdateText(view.Content, "title_text", Options.Title);
            UpdateText(view.Content, "description_text", Options.Description);
        }

        private void UpdateRarity(ContainerNode containerNode)
        {
            // The rarity enum's numeric value picks the state, so a value of 2 selects set_2 on
            // the item_states holder.
            var state = $"set_{(int) Options.Rarity}";
            var rarityStateHolder = containerNode.FindById<Monosyne.Scene.Components.IControlComponentHolder>(
                "item_states");
            rarityStateHolder.ToStateSafe(state);
        }

        private static void UpdateText(ContainerNode containerNode, string id, string value)
        {
            var titleTf = containerNode.FindById<AbstractTextRendererNode>(id);
            // A layout without this text node is left as it is instead of failing.
            if (titleTf == null)
            {
                return;
            }

            titleTf.SetText(value);
        }
    }
}
