/*
 * The tournament result popup, a tournament popup that raises lobby, play, elite play and
 * processing events and is filled with score, countdown and entry state.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Features.DailyTournaments.Views
{
    public interface ITournamentResultPopup : ITournamentPopup, IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        event Action ReturnToLobbyClicked;
        event Action PlayClicked;
        event Action ElitePlayClicked;
        event Action ProcessingClicked;

        void SetScore(Features.Models.Rewards.RewardType scoreType, int currentTournamentScore, int currentTournamentRank);
        void UpdateCountdown(TimeSpan countdown);
        /// <summary>
        /// Unlike the entry popup, this SetEntryState takes only the rounds left, with no
        /// tournament model or unlock level.
        /// </summary>
        void SetEntryState(Models.EntryState entryState, int roundsLeft);
    }
}
