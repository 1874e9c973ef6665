/*
 * Puts a remotely loaded dock view inside a featured dock icon component. The constructor hooks
 * icon clicks, sets a RemoteResourceNode as the icon, points it at the item's resource path and
 * waits for ViewLoaded. The latest item is kept in _item, so updates that arrive before loading
 * finishes are applied once the view exists. The view's countdown and mission events, and the icon
 * clicks, are re-raised as this wrapper's own events. Dispose unhooks everything and removes the
 * node.
 */
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Assets.Download;
using Monosyne.Components;
using Monosyne.Scene.V3;
using System;
using BB.Assets;

namespace BB.Features.Chef.External.FeaturedDocks
{
    public class ChefDockIconWrapper<TView> : IChefDockIconWrapper where TView : IChefDockView
    {
        private readonly IFeaturedDockIconComponent _iconComponent;
        private readonly RemoteResourceNode<TView> _iconRemoteNode;

        private Item _item;
        private TView _view;

        /// <summary>
        /// The events start with empty delegates, so the forwarding methods can raise them without
        /// a null check.
        /// </summary>
        public event Action IconClicked = () => { };
        public event Action CountdownStopped = () => { };
        public event Action MissionProgressionShown = () => { };

        public ChefDockIconWrapper(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent,IRemoteResourceLoader remoteResourceLoader)
        {
            _item = item;

            _iconComponent = iconComponent;
            _iconComponent.IconClicked += OnIconClicked;

            _iconRemoteNode = new RemoteResourceNode<TView>(root.Game, remoteResourceLoader, true);
            _iconComponent.SetIcon(_iconRemoteNode);

            _iconRemoteNode.Path = item.ResourcePath;
            _iconRemoteNode.ViewLoaded += OnViewLoaded;
        }

        public void Appear() => _iconComponent.Appear();
        public void Disappear() => _iconComponent.Disappear();
        public void Update(Item item)
        {
            _item = item;
            // Before the view loads, _view is null and only _item changes; OnViewLoaded applies it
            // later.
            _view?.Update(_item);
        }

        public void Dispose()
        {
            _iconComponent.IconClicked -= OnIconClicked;

            _iconRemoteNode.ViewLoaded -= OnViewLoaded;

            // View events are subscribed only after loading, so they are unhooked only if a view
            // arrived.
            if (_view != null)
            {
                _view.CountdownStopped -= OnCountdownStopped;
                _view.MissionProgressionShown -= OnMissionProgressionShown;
            }

            _iconComponent.RemoveIcon(_iconRemoteNode);

            _iconRemoteNode.Dispose();
        }

        private void OnIconClicked() => IconClicked();

        private void OnViewLoaded(TView chefDockView)
        {
            // The stored item is applied right away, so an Update that came before loading is not
            // lost.
            _view = chefDockView;
            _view.CountdownStopped += OnCountdownStopped;
            _view.MissionProgressionShown += OnMissionProgressionShown;
            _view.Update(_item);
        }

        private void OnCountdownStopped() => CountdownStopped();

        private void OnMissionProgressionShown() => MissionProgressionShown();
    }
}
