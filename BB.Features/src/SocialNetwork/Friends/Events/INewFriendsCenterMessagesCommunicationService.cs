/*
 * A disposable service exposing historical event sources for join-tooltip availability and for an
 * int count of online friends; Start sets it going.
 */
using System;
using BB.Features.SocialNetwork.Friends.Models;
using Core.Events;

namespace BB.Features.SocialNetwork.Friends.Events
{
    public interface INewFriendsCenterMessagesCommunicationService : IDisposable
    {
        HistoricalEventSource JoinTooltipAvailable { get; }
        HistoricalEventSource<int> FriendsOnlineCountChanged { get; }
        
        void Start();
    }
}
