/*
 * Holds the state of one PvP duel across its lifecycle. A factory method fixes the matching,
 * multiplier, duel type and reward visibility. Start supplies the id, the users and the server
 * start time. Finish marks the duel over and records the winner, and ProcessResults copies the
 * final statistics into each user. User, Opponent and the id lookup all read the user list set by
 * Start, so they depend on Start having been called first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Utils;

namespace BB.Features.Pvp.Core.Models
{
    internal class PvpDuelModel
    {
        private IReadOnlyCollection<PvpUserModel> _users;
        public readonly PvpMatchingModel Matching;
        public readonly PvpMultiplierModel Multiplier;
        private PvpDuelUsersState _usersState;

        private PvpDuelModel(PvpMatchingModel matching, PvpMultiplierModel multiplier, PvpDuelType duelType, bool showDuelRewards)
        {
            Matching = matching;
            Multiplier = multiplier;
            DuelType = duelType;
            ShowDuelRewards = showDuelRewards;
        }

        public string Id { get; private set; }
        public bool IsFinished { get; private set; }
        public DateTime ServerDuelStartTime { get; private set; }
        public PvpDuelType DuelType { get; private set; }

        /// <summary>
        /// First throws when no entry matches. If several users are not current, Opponent returns
        /// the first of them.
        /// </summary>
        public PvpUserModel User => _users.First(u => u.IsCurrentUser);
        public PvpUserModel Opponent => _users.First(u => !u.IsCurrentUser);
        public PvpProgressUpdateModel ProgressUpdate { get; set; }
        public PvpUserModel Winner { get; private set; }
        public PvpDuelMatchingStatus MatchingStatus { get; private set; }
        public bool ShowOpponentFlag => DuelType != PvpDuelType.Tutorial;
        public bool IsRealDuel => DuelType == PvpDuelType.Real;
        /// <summary>
        /// Example: if a winner is set and the users state is OpponentForfeited, this is false. If
        /// a winner is set and the state is not one of the three listed, it is true. With no winner
        /// it is always false.
        /// </summary>
        public bool ShowBingoIndication => Winner != null && _usersState.NotIn(PvpDuelUsersState.OpponentDisconnected, PvpDuelUsersState.OpponentForfeited, PvpDuelUsersState.UserForfeited);
        public bool ShowDuelRewards { get; }

        public void Start(string duelId, PvpUserModel[] users, DateTime duelStartTime)
        {
            Id = duelId;
            _users = users;
            ServerDuelStartTime = duelStartTime;
        }

        public void Finish(PvpEndRoundUserModel[] users)
        {
            IsFinished = true;
            // If no entry is marked as winner, Winner keeps its previous value, but IsFinished is
            // still set. If the winner id is not among the users from Start, the lookup returns
            // null and Winner becomes null.
            var winnerId = users.FirstOrDefault(u => u.IsWinner)?.UserId;
            if (winnerId != null)
                Winner = GetUserById(winnerId);
        }

        public void ProcessResults(PvpDuelResultsUserModel[] users)
        {
            foreach (var userResults in users)
                GetUserById(userResults.UserId).Statistic.Update(userResults.Statistic);
        }

        public void UpdateMatchingStatus(PvpDuelMatchingStatus status)
        {
            MatchingStatus = status;
        }

        private PvpUserModel GetUserById(string userId) => _users.FirstOrDefault(u => u.UserId == userId);

        public void UpdateUsersState(PvpDuelUsersState state)
        {
            _usersState = state;
        }

        public static PvpDuelModel Create(PvpMatchingModel matching, PvpMultiplierModel multiplier) => new PvpDuelModel(matching, multiplier, PvpDuelType.Real, true);

        /// <summary>
        /// A tutorial replay hides duel rewards, while a first tutorial run shows them; real duels
        /// from Create always show them.
        /// </summary>
        public static PvpDuelModel CreateForTutorial(PvpMatchingModel matching, PvpMultiplierModel multiplier, bool isReplay)
            => new PvpDuelModel(matching, multiplier, PvpDuelType.Tutorial, !isReplay);
    }

    internal class PvpEndRoundUserModel
    {
        public readonly bool IsWinner;
        public readonly bool IsCurrentUser;
        public readonly string UserId;

        public PvpEndRoundUserModel(bool isWinner, bool isCurrentUser, string userId)
        {
            IsWinner = isWinner;
            IsCurrentUser = isCurrentUser;
            UserId = userId;
        }
    }
}
