/*
 * Shows a staged chest loaded from a remote resource, then switches it to a skin for the chest
 * type and prints an amount. The constructor creates the resource node and subscribes to its
 * ViewLoaded event. Configure stores the amount and type id and then sets the node's path, and
 * OnViewLoaded applies the stored values to the loaded content. OnDispose removes the
 * subscription.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Rewards.Views.RewardContainer.StagedChest
{
    public class StagedChestView : ContentViewBase
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;
        private readonly string _resourcePath;

        private long _amount;
        private int _chestTypeId;
        
        public StagedChestView(Game game, IRemoteResourceLoader loader, Size size, string resourcePath)
        {
            _resourcePath = resourcePath;
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(game, loader, true) { BoundingRect = new Rectangle(size) };
            _remoteResourceNode.ViewLoaded += OnViewLoaded;
        }

        public override ContainerNode Content => _remoteResourceNode;

        public void Configure(RewardContainerOptions options)
        {
            _amount = options.Amount;
            _chestTypeId = options.StagedChestTypeId;
            
            _remoteResourceNode.Path = _resourcePath;
        }
        
        protected override void OnDispose()
        {
            _remoteResourceNode.ViewLoaded -= OnViewLoaded;
            base.OnDispose();
        }
        
        private void OnViewLoaded(RemoteResourceContentView view)
        {
            var chest = view.Content.FindById<IControlComponentHolder>("chest");
            chest.ToState($"skin_{_chestTypeId}");
            
            var amountText = view.Content.FindById<AbstractTextRendererNode>("tf_value");
            amountText?.SetText(_amount.ToString());
        }
    }
}
