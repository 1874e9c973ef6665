/*
 * Wraps a dock icon in a lockable frame that is loaded as a remote resource. The constructor
 * points a remote resource node at the item's wrapper path and gives that node to the icon
 * component. Once the wrapper view arrives, its state is set from the item's lock state. A locked
 * item shows only the lock. Otherwise the icon or a coming-soon state is shown, and an item that
 * is unlocking plays the unlock animation and then raises IconUnlocked. Disposal detaches the icon
 * and the wrapper node before the base class cleans up.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks.Views
{
    internal abstract class LockableDockIconWrapper<TView> : DockIconWrapperBase<TView>, ILockableDockIconWrapper
        where TView : class, IContentView
    {
        private readonly RemoteResourceNode<ILockableDockWrapperView> _iconWrapperNode;
        
        private ILockableDockWrapperView _wrapperView;
        
        /// <summary>
        /// The empty default handler lets IconUnlocked be raised without a null check.
        /// </summary>
        public event Action IconUnlocked = () => { };

        protected LockableDockIconWrapper(
            ContainerNode root,
            Item item,
            IFeaturedDockIconComponent iconComponent,
            IRemoteResourceLoader remoteResourceLoader
        )
            : base(root, item, iconComponent, remoteResourceLoader)
        {
            _iconWrapperNode = new RemoteResourceNode<ILockableDockWrapperView>(root.Game, remoteResourceLoader, true);
            _iconWrapperNode.Path = Item.IconWrapperResourcePath;
            _iconWrapperNode.ViewLoaded += OnWrapperViewLoaded;
            IconComponent.SetIcon(_iconWrapperNode);
        }

        protected override void OnDispose()
        {
            // _wrapperView stays null until the load event fires, so disposal before loading skips
            // removing the icon.
            _wrapperView?.RemoveIcon(IconNode);
            _iconWrapperNode.ViewLoaded -= OnWrapperViewLoaded;
            IconComponent.RemoveIcon(_iconWrapperNode);
            _iconWrapperNode.Dispose();
            base.OnDispose();
        }

        private async void OnWrapperViewLoaded(ILockableDockWrapperView wrapperView)
        {
            _wrapperView = wrapperView;

            // A locked item never gets the icon added. For an unlocking item, the icon or the
            // coming-soon state is set before the unlock animation starts.
            if (Item.LockState == ItemLockState.Locked)
            {
                _wrapperView.SetLocked();
            }
            else
            {
                if (Item.IsAvailable)
                {
                    _wrapperView.AddIcon(IconNode);
                }
                else
                {
                    _wrapperView.SetComingSoon();
                }

                if (Item.LockState == ItemLockState.Unlocking)
                {
                    // IconUnlocked fires only after UnlockAsync completes. The method is async
                    // void, so no caller waits for it.
                    await _wrapperView.UnlockAsync();
                    IconUnlocked();
                }
                else
                {
                    _wrapperView.SetUnlocked();
                }
            }
        }
    }
}
