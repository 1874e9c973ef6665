/*
 * Contract for the Hearts or Spades part of the round summary, also a fly-reward point container.
 * It exposes a reward holder, ladder and big-win rack and fills levels from models asynchronously.
 * It looks up a level view by index and shows a won level or a big win with or without a banner.
 * It raises ReadyToShowRewards, and Play is the only animator here that is not awaitable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.HeartsOrSpades.Common.Models;
using BB.Bingo.RoomModules.HeartsOrSpades.Views;

namespace BB.Bingo.RoomModules.HeartsOrSpades.RoundSummary.Views
{
    internal interface IHosRewardSummaryView : IRoundSummaryPartialView, IFlyRewardPointsContainer
    {
        event Action ReadyToShowRewards;

        //Views
        IHosRewardHolder RewardHolder { get; }
        IHosLadder Ladder { get; }
        IBigWinRack BigWinRack { get; }

        //Setters
        Task SetLevelsAsync(IReadOnlyList<HosLevelModel> levels, System.Threading.CancellationToken token);

        //Getters
        IHosLadderLevel GetLevelView(int index);

        //Animators
        Task ShowWonLevelAsync(int index);
        void ShowBigWin(bool isBannerActive);
        Task HideBigWinAsync();

        void Play();

        Task HideAsync();
    }
}
