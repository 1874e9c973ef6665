/*
 * The tournament entry popup. It raises events for rules, play, elite play and past-result buttons
 * and is filled with score, countdown, winners, entry state and progress.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Features.DailyTournaments.Views
{
    public interface ITournamentEntryPopup : ITournamentPopup, IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        event Action OpenRules;
        event Action PlayClicked;
        event Action ElitePlayClicked;
        event Action LevelRestrictedClicked;
        event Action ProcessingClicked;
        event Action ViewPastResultClicked;
        event Action CalculatingPastResultClicked;

        void SetScore(Features.Models.Rewards.RewardType scoreType, int currentTournamentScore, int currentTournamentRank);
        void UpdateCountdown(TimeSpan countdown);
        void SetWinners(Models.TournamentUserModel[] users);
        /// <summary>
        /// roundsLeft and unlockLevel accompany an entry state. That state covers the
        /// level-restricted, elite, permitted, expired and closed-while-processing cases.
        /// </summary>
        void SetEntryState(Models.EntryState entryState, Models.TournamentModel model, int roundsLeft, int unlockLevel);
        void EnableLoadingMode();
        void DisableLoadingMode();
        void SetProgress(float value);
    }
}
