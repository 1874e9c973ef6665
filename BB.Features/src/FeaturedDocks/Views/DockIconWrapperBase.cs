/*
 * Base for dock icon wrappers. It relays the icon component's clicks as IconClicked. For an
 * available item, it puts a RemoteResourceNode into the component, points the node at the item's
 * resource path, and waits for the view to load. On load it stores the view and calls the
 * subclass's UpdateInternal, so View stays at its default until then. Dispose undoes the
 * subscriptions and the icon placement, then disposes the node.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.FeaturedDocks.Models;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
    internal abstract class DockIconWrapperBase<TView> : IDockIconWrapper where TView : IContentView
    {
        public event Action IconClicked = () => { };
       
        protected DockIconWrapperBase(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent, 
            IRemoteResourceLoader remoteResourceLoader)
        {
            Item = item;
            IconComponent = iconComponent;
            
            IconComponent.IconClicked += OnIconClicked;

            IconNode = new RemoteResourceNode<TView>(root.Game, remoteResourceLoader);
            
            // An unavailable item gets no icon, no path and no load listener, so UpdateInternal
            // never runs for it.
            if (Item.IsAvailable)
            {
                IconComponent.SetIcon(IconNode);
                IconNode.Path = Item.ResourcePath;
                IconNode.ViewLoaded += OnViewLoaded;
            }
        }
        
        protected Item Item { get; }
        protected TView View { get; private set; }

        public IFeaturedDockIconComponent IconComponent { get; }

        public RemoteResourceNode<TView> IconNode { get; }
        
        protected abstract void UpdateInternal();

        public virtual void Appear()
        {
            IconComponent.Appear();
        }
        
        public void Disappear()
        {
            IconComponent.Disappear();
         
        }

        public void Dispose()
        {
            // The subclass hook runs first, while the icon and node are still attached.
            OnDispose();
            IconComponent.IconClicked -= OnIconClicked;
            IconComponent.RemoveIcon(IconNode);
            
            IconNode.ViewLoaded -= OnViewLoaded;
            IconNode.Dispose();
        }

        protected virtual void OnDispose()
        {
        }

        private void OnIconClicked()
        {
            IconClicked();
        }

        private void OnViewLoaded(TView dockView)
        {
            // View is set before UpdateInternal so the override can use it.
            View = dockView;
            UpdateInternal();
        }
    }
}
