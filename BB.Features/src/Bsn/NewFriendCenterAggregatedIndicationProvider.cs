/*
 * Combines several button indication providers into one. HasNotification is true when any of them
 * has a notification, and each provider's NotificationChanged is passed on as this class's own.
 * Initialization runs the providers one after another. After all of them finish, it subscribes to
 * online-friends count changes, but only if NFC online friends is enabled. Dispose unhooks and
 * disposes every provider and unsubscribes from the count stream.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.SocialNetwork.Friends.Events;
using BB.Utils;
using JetBrains.Annotations;

namespace BB.Features.Bsn
{
    internal sealed class NewFriendCenterAggregatedIndicationProvider : INewFriendCenterAggregatedIndicationProvider
    {
        private readonly INewFriendsCenterButtonIndicationProvider[] _openNewFriendsCenterButtonIndicationProviders;
        private readonly INewFriendsCenterMessagesCommunicationService _communicationService;
        private readonly IBingoSocialNetworkSettings _bsnSettings;

        public event Action NotificationChanged = () => { };
        public event Action<int> FriendsOnlineCountChanged = _ => { };

        public NewFriendCenterAggregatedIndicationProvider(
            [NotNull] INewFriendsCenterButtonIndicationProvider[] openNewFriendsCenterButtonIndicationProviders,
            [NotNull] INewFriendsCenterMessagesCommunicationService communicationService,
            [NotNull] IBingoSocialNetworkSettings bsnSettings)
        {
            _openNewFriendsCenterButtonIndicationProviders = openNewFriendsCenterButtonIndicationProviders;
            _communicationService = communicationService;
            _bsnSettings = bsnSettings;
        }

        /// <summary>
        /// Evaluated on each read. With an empty provider array it is false.
        /// </summary>
        public bool HasNotification => _openNewFriendsCenterButtonIndicationProviders.Any(p => p.HasNotification);

        public async Task InitializeAsync(IViewContext viewContext, CancellationToken token)
        {
            foreach (var provider in _openNewFriendsCenterButtonIndicationProviders)
            {
                // Hooked before the provider initializes, so a change raised during its own
                // InitializeAsync is still forwarded.
                provider.NotificationChanged += OnIndicationChanged;
                await provider.InitializeAsync(viewContext, token);
                // Cancellation stops before the remaining providers are hooked or initialized, and
                // before the online-count subscription.
                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // The flag is read only once, here. Turning it on later does not add the subscription.
            if (_bsnSettings.IsNfcOnlineFriendsEnabled)
            {
                _communicationService.FriendsOnlineCountChanged.Subscribe(OnFriendsOnlineCountChanged);
            }
        }

        public void Dispose()
        {
            _openNewFriendsCenterButtonIndicationProviders.ForEach(OnDispose);
            // Unsubscribes even when InitializeAsync never subscribed.
            _communicationService.FriendsOnlineCountChanged.Unsubscribe(OnFriendsOnlineCountChanged);
        }

        /// <summary>
        /// Disposes each provider, so this aggregate owns the providers it was given.
        /// </summary>
        private void OnDispose(INewFriendsCenterButtonIndicationProvider provider)
        {
            provider.NotificationChanged -= OnIndicationChanged;
            provider.Dispose();
        }

        private void OnIndicationChanged()
        {
            NotificationChanged();
        }

        private void OnFriendsOnlineCountChanged(int amount)
        {
            FriendsOnlineCountChanged(amount);
        }
    }
}
