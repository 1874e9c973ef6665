/*
 * Registers the share-with-friends popup command and popup view with the container builder
 * whenever this composition module's Load runs.
 */
using BB.Features.Composition.Infra;
using BB.Features.ShareWithFriends.Views;
using Ioc;

namespace BB.Features.ShareWithFriends.Composition
{
    internal class ShareWithFriendsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IOpenShareWithFriendsPopupCommand, OpenShareWithFriendsPopupCommand>();
            container.RegisterContentView<IShareWithFriendsPopup, ShareWithFriendsPopup>();
        }
    }
}
