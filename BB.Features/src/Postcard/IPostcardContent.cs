/*
 * One city's postcard. It exposes the popup, city id, reward size and lock state, and it takes a
 * feature badge, a stars view, a player count and unlock conditions from callers. It is
 * disposable, so whoever holds it is expected to dispose it when done.
 */
using System;
using BB.Features.Postcard.Views;
using BB.Features.Stars.Views;
using BB.Features.Views.Components;
using BB.Assets;
using Monosyne;

namespace BB.Features.Postcard
{
    public interface IPostcardContent : IDisposable
    {
        IPostcardPopup Popup { get; }
        int CityId { get; }
        Size RewardSize { get; }
        bool Locked { get; }

        void SetFeatureBadgeReskin(IContentView view);
        void SetStarsView(IStarsView view);
        void SetTotalPlayersCount(int totalPlayers);
        void SetUnlocksAt(int level);
        void SetUnlocksAfterCollectStars(string cityName);
        void SetUnlocksAfterCompleteCity(string cityName);

        void WithBonusSupported();
    }
}
