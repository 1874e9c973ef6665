/*
 * Client-side state of one PvP event, built either as active from lobby data or as inactive with
 * only a status and expiry features. An active model holds balance, arenas, progress, the player
 * and refunds, and drives one duel at a time. CreateDuel sets CurrentDuel, and FinishDuel,
 * ProcessResults and RefundCurrentDuel then act on it, so they must follow CreateDuel. Tutorial
 * state lives in ShowTutorial and a private replay flag; the lobby data or ReplayTutorial sets
 * them and FinishDuel clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Pvp.Core.Models;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Utils;

namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpEventModel
    {
        /// <summary>
        /// True only between ReplayTutorial and the next FinishDuel; passed to the tutorial duel
        /// factory as its replay flag.
        /// </summary>
        private bool _isTutorialReplay;

        public DateTime EndDate { get; private set; }
        public int Balance { get; private set; }
        public string ThemeName { get; private set; }
        public PvpUserModel User { get; private set; }
        public IReadOnlyList<PvpArenaModel> Arenas { get; private set; }
        public PvpProgressModel Progress { get; private set; }
        public PvpEventStatus Status { get; private set; }
        public PvpDuelModel CurrentDuel { get; private set; }
        public string[] RefundGameIds { get; private set; }
        /// <summary>
        /// Refunds comes from the lobby at creation, while RefundGameIds is set later by results or
        /// by RefundCurrentDuel.
        /// </summary>
        public IReadOnlyList<PvpDuelResultsModel> Refunds { get; private set; }
        public PvpEventModel RecompleteModel { get; private set; }

        /// <summary>
        /// Last open arena in list order, or null if none is open; it reads Arenas, which only
        /// CreateActive sets.
        /// </summary>
        public PvpArenaModel LastUnlockedArena => Arenas.LastOrDefault(a => a.IsOpened);
        public bool IsLobbyLocked { get; private set; }
        /// <summary>
        /// True once the current time is strictly past EndDate.
        /// </summary>
        public bool IsExpired => Time.Now > EndDate;
        public bool ShowTutorial { get; private set; }
        public PvpArenaPurchaseModel TutorialModel { get; private set; }

        public IEnumerable<FeatureModel> EventOpenedFeatures { get; private set; }
        public IEnumerable<FeatureModel> EventExpiredFeatures { get; private set; }
        /// <summary>
        /// Set only by SetOpenFeaturesShown and never reset.
        /// </summary>
        public bool OpenFeaturesShown { get; private set; }

        /// <summary>
        /// Builds the available state. The tutorial purchase model gets a Success status, no
        /// matching data, the tutorial multiplier and the balance given here.
        /// </summary>
        public static PvpEventModel CreateActive(int balance, DateTime endDate, string themeName, PvpUserModel user,
            IReadOnlyList<PvpArenaModel> arenas, PvpProgressModel progress, IReadOnlyList<PvpDuelResultsModel> refunds,
            bool showTutorial, PvpMultiplierModel tutorialMultiplier, FeatureModel[] eventExpiredFeatures, FeatureModel[] eventOpenedFeatures)
        {
            return new PvpEventModel
            {
                Status = PvpEventStatus.Available,
                Balance = balance,
                EndDate = endDate,
                ThemeName = themeName,
                User = user,
                Arenas = arenas,
                Progress = progress,
                Refunds = refunds,
                ShowTutorial = showTutorial,
                TutorialModel = new PvpArenaPurchaseModel(PvpGameStatus.Success, null, tutorialMultiplier, balance),
                EventExpiredFeatures = eventExpiredFeatures,
                EventOpenedFeatures = eventOpenedFeatures,
            };
        }

        /// <summary>
        /// The inactive state keeps only the given status and expiry features; arenas, user,
        /// progress and duel stay null, so members that read them need an active model.
        /// </summary>
        public static PvpEventModel CreateInactive(PvpEventStatus status, FeatureModel[] eventExpiredFeatures)
        {
            return new PvpEventModel
            {
                Status = status,
                EventExpiredFeatures = eventExpiredFeatures
            };
        }
        
        /// <summary>
        /// Chooses the duel kind from ShowTutorial at call time; after ReplayTutorial this gives a
        /// tutorial duel marked as a replay.
        /// </summary>
        public void CreateDuel(PvpMatchingModel matching, PvpMultiplierModel multiplier)
        {
            CurrentDuel = ShowTutorial 
                ? PvpDuelModel.CreateForTutorial(matching, multiplier, _isTutorialReplay)
                : PvpDuelModel.Create(matching, multiplier);
        }
        
        /// <summary>
        /// TutorialModel keeps the balance it was built with; only this property changes.
        /// </summary>
        public void UpdateBalance(int newBalance)
        {
            Balance = newBalance;
        }

        /// <summary>
        /// Clears both tutorial flags before finishing, so the next CreateDuel makes a regular
        /// duel.
        /// </summary>
        public void FinishDuel(PvpEndRoundUserModel[] users)
        {
            ShowTutorial = false;
            _isTutorialReplay = false;
            CurrentDuel.Finish(users);
        }

        /// <summary>
        /// The progress update and per-user results go into the duel first, then the player's
        /// statistic is copied from the duel's user into User. Refund ids and recompletion data are
        /// replaced, not merged.
        /// </summary>
        public void ProcessResults(PvpDuelResultsModel duelResults)
        {
            CurrentDuel.ProgressUpdate = duelResults.ProgressUpdate;
            CurrentDuel.ProcessResults(duelResults.Users);
            User.Statistic.Update(CurrentDuel.User.Statistic);
            RefundGameIds = duelResults.RefundGameIds;
            RecompleteModel = duelResults.RecompletionData;
        }

        /// <summary>
        /// Marks only the current duel's game id for refund, replacing any earlier list.
        /// </summary>
        public void RefundCurrentDuel()
        {
            RefundGameIds = new[] { CurrentDuel.Matching.GameId };
        }

        /// <summary>
        /// A refund result contributes only its recompletion data; its rewards and users are not
        /// used here.
        /// </summary>
        public void ProcessRefund(PvpDuelResultsModel duelResults)
        {
            RecompleteModel = duelResults.RecompletionData;
        }
        
        public bool IsCurrentUser(string userId)
        {
            return User.UserId == userId;
        }
        
        /// <summary>
        /// Compares against the milestone with the highest MilestoneProgress, whatever its array
        /// position; e.g. with milestones at 10, 50 and 30, only the one at 50 counts as last.
        /// </summary>
        public bool IsLastMilestone(PvpCompletedMilestoneModel milestone)
        {
            return milestone.Id == Progress.Milestones.MaxBy(m => m.MilestoneProgress).Id;
        }

        /// <summary>
        /// Only the upper bound is checked, so callers pass a non-negative index; e.g. with 3
        /// arenas, index 3 returns false and a null arena.
        /// </summary>
        public bool TryGetArenaByIndex(int index, out PvpArenaModel arena)
        {
            if (index < Arenas.Count)
            {
                arena = Arenas[index];
                return true;
            }

            arena = null;
            return false;
        }

        /// <summary>
        /// Position of the first arena with this id; a result of -1 means not found and gives
        /// false.
        /// </summary>
        public bool TryGetArenaIndexById(int id, out int index)
        {
            index = Arenas.IndexOf(a => a.Id == id);
            return index != -1;
        }

        /// <summary>
        /// Opens the first arena with this id; an unknown id does nothing.
        /// </summary>
        public void UnlockArena(int arenaId)
        {
            Arenas.FirstOrDefault(arena => arena.Id == arenaId)?.Unlock();
        }

        public void SetOpenFeaturesShown()
        {
            OpenFeaturesShown = true;
        }

        /// <summary>
        /// Clears both refund sources after handling, leaving null rather than empty collections.
        /// </summary>
        public void MarkRefundsAsProcessed()
        {
            RefundGameIds = null;
            Refunds = null;
        }

        public void LockLobby(bool isLocked)
        {
            IsLobbyLocked = isLocked;
        }

        /// <summary>
        /// Sets both flags so the next CreateDuel builds a tutorial duel marked as a replay, until
        /// FinishDuel clears them.
        /// </summary>
        public void ReplayTutorial()
        {
            ShowTutorial = true;
            _isTutorialReplay = true;
        }
    }
}
