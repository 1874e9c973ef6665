/*
 * Turns two named server messages into local events, with settings deciding which messages it
 * listens to. Start reads the settings once and subscribes through the messaging listener. Tooltip
 * messages raise JoinTooltipAvailable, and online-count messages raise FriendsOnlineCountChanged
 * with the count. All subscriptions are chained into one disposable, which Dispose releases.
 */
using System;
using BB.Features.Bsn;
using BB.Features.SocialNetwork.Friends.Communication.Models;
using BB.IxtalorMessaging;
using BB.MonosyneExt;
using BB.Utils;
using Core.Events;
using Core.Utils;

namespace BB.Features.SocialNetwork.Friends.Events
{
    public class NewFriendsCenterMessagesCommunicationService : INewFriendsCenterMessagesCommunicationService, IDisposable
    {
        private readonly IIxtalorMessagingListener _messagesAggregator;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        /// <summary>
        /// Stays null until Start runs. Start resets it and then appends each subscription it
        /// makes, so Dispose releases them together.
        /// </summary>
        private IDisposable _disposableSubscription;

        public HistoricalEventSource JoinTooltipAvailable { get; } = new HistoricalEventSource();
        public HistoricalEventSource<int> FriendsOnlineCountChanged { get; } = new HistoricalEventSource<int>();

        public NewFriendsCenterMessagesCommunicationService(IIxtalorMessagingListener messagesAggregator, 
            IBingoSocialNetworkSettings bingoSocialNetworkSettings)
        {
            _messagesAggregator = messagesAggregator;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
        }

        public void Start()
        {
            // Assigned before any early return, so Dispose has a value to release even when the
            // feature is disabled.
            _disposableSubscription = Disposable.NullDisposable;

            // When the playing-friends flag is off, nothing is subscribed, including the online
            // count, whatever IsNfcOnlineFriendsEnabled says.
            if (!_bingoSocialNetworkSettings.IsNfcPlayingFriendsEnabled)
                return;

            // The tooltip subscription is made only when neither tutorial is available. For
            // example, if the new-user tutorial is available, tooltip messages are never received.
            if (!_bingoSocialNetworkSettings.IsNewFriendCenterTutorialAvailable &&
                !_bingoSocialNetworkSettings.IsNewFriendCenterExistingUserTutorialAvailable)
            {
                _disposableSubscription = _disposableSubscription.Append(_messagesAggregator
                    .Subscribe<NewFriendsCenterJoinTooltipAvailableDto>(
                        "friendCenter.showLobbyJoinTooltip",
                        OnNotificationReceived));
            }

            if (_bingoSocialNetworkSettings.IsNfcOnlineFriendsEnabled)
            {
                _disposableSubscription = _disposableSubscription.Append(_messagesAggregator
                    .Subscribe<FriendCenterOnlineFriendsResponse>(
                        "friendCenter.friendsOnlineCount",
                        OnFriendsOnlineCountChanged));
            }
        }

        /// <summary>
        /// Before Start the field is still null, which is why the null-tolerant DisposeIfNotNull is
        /// used.
        /// </summary>
        public void Dispose()
        {
            _disposableSubscription.DisposeIfNotNull();
        }

        private void OnNotificationReceived(NewFriendsCenterJoinTooltipAvailableDto model)
        {
            // Messages with tooltipAvailable false are ignored, so the event carries no
            // "unavailable" signal.
            if (model.tooltipAvailable)
                JoinTooltipAvailable.Raise();
        }

        private void OnFriendsOnlineCountChanged(FriendCenterOnlineFriendsResponse onlineFriendsModel)
        {
            // The server's count is forwarded without checks or changes.
            FriendsOnlineCountChanged.Raise(onlineFriendsModel.onlineFriendsCount);
        }
    }
}
