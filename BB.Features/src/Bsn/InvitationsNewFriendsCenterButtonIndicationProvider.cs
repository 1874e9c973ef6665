/*
 * Tells the new friends-center button whether there are new invitations by mirroring the
 * invitations count repository. HasNotification is true when the count model reports more than
 * zero new invitations, and NotificationChanged fires only when that value flips. InitializeAsync
 * subscribes to repository updates, fetches pending invitations if the repository is not yet
 * initialized, then applies the current count. Dispose unsubscribes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Bsn.Invitations;
using BB.Features.SocialNetwork.Friends.Communication;
using JetBrains.Annotations;

namespace BB.Features.Bsn
{
    internal sealed class InvitationsNewFriendsCenterButtonIndicationProvider : INewFriendsCenterButtonIndicationProvider
    {
        private readonly ISocialNetworkFriendsCommunicationService _friendsCommunicationService;
        private readonly IInvitationsCountRepository _invitationsCountRepository;
        /// <summary>
        /// Backs HasNotification and starts as false.
        /// </summary>
        private bool _isIndicationEnabled;

        public event Action NotificationChanged = () => { };

        public InvitationsNewFriendsCenterButtonIndicationProvider([NotNull] ISocialNetworkFriendsCommunicationService friendsCommunicationService,
            [NotNull] IInvitationsCountRepository invitationsCountRepository)
        {
            _friendsCommunicationService = friendsCommunicationService;
            _invitationsCountRepository = invitationsCountRepository;
        }

        public bool HasNotification
        {
            get => _isIndicationEnabled;

            private set
            {
                // Raising only on a real change means updates of 3 and then 5 new invitations fire
                // a single event.
                if (_isIndicationEnabled != value)
                {
                    _isIndicationEnabled = value;
                    NotificationChanged();
                }
            }
        }

        public async Task InitializeAsync(IViewContext viewContext, CancellationToken token)
        {
            // Subscribing before the fetch means any Updated raised while it runs is not missed.
            _invitationsCountRepository.Updated += Update;
            if (!_invitationsCountRepository.Initialized)
            {
                await _friendsCommunicationService.GetPendingInvitationsAsync(viewContext, token);
                // On cancellation it returns without applying the count, which leaves
                // HasNotification false. The subscription stays in place until Dispose.
                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            Update(_invitationsCountRepository.Count);
        }

        public void Dispose()
        {
            _invitationsCountRepository.Updated -= Update;
        }

        private void Update(InvitationsCountModel model)
        {
            // Example: 0 new invitations gives false, and 2 gives true.
            HasNotification = model.NewInvitations > 0;
        }
    }
}
