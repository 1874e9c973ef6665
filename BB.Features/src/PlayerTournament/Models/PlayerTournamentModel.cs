/*
 * Holds one tournament's whole state as a single immutable object: status, theme and inflow type,
 * timing, the current player and other participants, the prize table, style configs and per-size
 * item point values. The controllers and views read it. Every field is readonly and is assigned
 * once in the constructor.
 */
using System;
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.StyleUi.Common.Models;

namespace BB.Features.PlayerTournament.Models
{
    public class PlayerTournamentModel
    {
        public readonly string TournamentId;
        public readonly int Threshold;
        public readonly TournamentStatus TournamentStatus;
        /// <summary>
        /// BadgeId is nullable, so a tournament can carry no badge id at all.
        /// </summary>
        public readonly int? BadgeId;
        public readonly int ThemeId;
        public readonly TournamentInflowType InflowType;
        public readonly bool IsFirstOpen;
        public readonly DateTime EndsIn;
        /// <summary>
        /// DateTime cannot be null, so HasLastTimeToReach is kept next to it to say whether this
        /// value applies.
        /// </summary>
        public readonly DateTime LastTimeToReach;
        public readonly bool HasLastTimeToReach;
        public readonly bool IsMaintenance;
        public readonly TournamentTabType CurrentTabType;
        public readonly PlayerStatus PlayerStatus;
        public readonly CurrentPlayerModel CurrentPlayer;
        public readonly PlayerModel[] Participants;
        public readonly PrizeModel[] PrizeTable;
        public readonly StyleConfigsModel[] StyleConfigs;
        /// <summary>
        /// For inflow types other than Bingos, the paytable reads the Small, Medium and Large keys
        /// through the indexer. The dictionary therefore needs all three keys, or the read throws.
        /// </summary>
        public readonly IDictionary<TournamentItemValueType, int> ItemValuePoints;
        public readonly int ViralReferenceId;

        /// <summary>
        /// isFirstOpen, hasLastTimeToReach and isMaintenance are adjacent positional bools, so
        /// mixing up their order compiles without error. The arrays and the dictionary are stored
        /// as references, and readonly fixes only those references, not their contents.
        /// </summary>
        public PlayerTournamentModel(string tournamentId, 
            int threshold,
            TournamentStatus tournamentStatus,
            int? badgeId,
            int themeId,
            TournamentInflowType inflowType,
            bool isFirstOpen,
            DateTime endsIn,
            DateTime lastTimeToReach,
            bool hasLastTimeToReach,
            bool isMaintenance,
            TournamentTabType currentTabType,
            PlayerStatus playerStatus,
            CurrentPlayerModel currentPlayer,
            PlayerModel[] participants,
            PrizeModel[] prizeTable,
            StyleConfigsModel[] styleConfigs,
            IDictionary<TournamentItemValueType, int> itemValuePoints, int viralReferenceId)
        {
            TournamentId = tournamentId;
            Threshold = threshold;
            TournamentStatus = tournamentStatus;
            BadgeId = badgeId;
            ThemeId = themeId;
            InflowType = inflowType;
            IsFirstOpen = isFirstOpen;
            EndsIn = endsIn;
            LastTimeToReach = lastTimeToReach;
            IsMaintenance = isMaintenance;
            HasLastTimeToReach = hasLastTimeToReach;
            CurrentTabType = currentTabType;
            PlayerStatus = playerStatus;
            CurrentPlayer = currentPlayer;
            Participants = participants;
            PrizeTable = prizeTable;
            StyleConfigs = styleConfigs;
            ItemValuePoints = itemValuePoints;
            ViralReferenceId = viralReferenceId;
        }
    }
}
