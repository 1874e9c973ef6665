/*
 * Holds one room's player tournament data. The constructor stores every value once, and Update
 * later refreshes rank, points and participation from an update model. Other code reads the fields
 * directly; for example, the pre-round badge controller uses TournamentId when the tournament is
 * opened.
 */
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.StyleUi.Common.Models;
using BB.MonosyneExt;
using BB.Bingo.RoomModules.PlayerTournament.Common.Models;
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.PlayerTournament.Common
{
    /// <summary>
    /// Tournament info for the room. Only Rank, HasRank, TotalPoints and IsParticipant change after
    /// construction.
    /// </summary>
    internal class PlayerTournamentInfoModel
    {
        public readonly bool Enabled;
        public readonly bool AddBffBadge;
        public readonly int ThemeId;
        public readonly string TournamentId;
        /// <summary>
        /// OldRank stays as constructed while Rank changes with each ranked Update, so the two can
        /// differ afterwards.
        /// </summary>
        public readonly int OldRank;
        public readonly int Threshold;
        public readonly DateTime? ExpireTime;
        /// <summary>
        /// Readonly fixes only the reference. The constructor stores the given arrays and
        /// dictionary without copying, so their contents can still change through other references.
        /// </summary>
        public readonly StyleConfigsModel[] StyleConfigs;
        /// <summary>
        /// The badge controller indexes this by mode index, and any index at or past Length is
        /// shown as locked.
        /// </summary>
        public readonly int[] PointsByMode;
        public readonly TournamentInflowType InflowType;
        public readonly bool ShowInflowAnimation;
        public readonly IDictionary<PlayerTournamentItemType, int> TournamentItems;
        
        /// <summary>
        /// A null ExpireTime makes the comparison false, so the tournament counts as inactive.
        /// </summary>
        public bool IsActive => ExpireTime > Time.Now;
        public int Rank { get; private set; }
        public bool IsParticipant { get; private set; }
        public int TotalPoints { get; private set; }
        /// <summary>
        /// Rank is meaningful only while HasRank is true, since the constructor accepts any rank
        /// alongside hasRank false.
        /// </summary>
        public bool HasRank { get; private set; }

        public PlayerTournamentInfoModel(string tournamentId, bool enabled, bool addBffBadge, int themeId, int rank, int oldRank, int threshold,
            bool isParticipant, int totalPoints, bool hasRank, DateTime? expireTime, StyleConfigsModel[] styleConfigs, int[] pointsByMode,
            TournamentInflowType inflowType, bool showInflowAnimation, IDictionary<PlayerTournamentItemType, int> tournamentItems)
        {
            TournamentId = tournamentId;
            Enabled = enabled;
            AddBffBadge = addBffBadge;
            ThemeId = themeId;
            Rank = rank;
            OldRank = oldRank;
            Threshold = threshold;
            IsParticipant = isParticipant;
            TotalPoints = totalPoints;
            HasRank = hasRank;
            ExpireTime = expireTime;
            StyleConfigs = styleConfigs;
            PointsByMode = pointsByMode;
            InflowType = inflowType;
            ShowInflowAnimation = showInflowAnimation;
            TournamentItems = tournamentItems;
        }

        /// <summary>
        /// A null rank keeps the previous Rank and HasRank; score and participation are always
        /// overwritten. Once set, HasRank never returns to false here.
        /// </summary>
        public void Update(PlayerTournamentInfoUpdateModel infoUpdateModel)
        {
            // An update with Rank 5 sets Rank to 5 and HasRank to true. A later update with a null
            // Rank keeps 5.
            if (infoUpdateModel.Rank != null)
            {
                HasRank = true;
                Rank = infoUpdateModel.Rank.Value;
            }
            // Score replaces TotalPoints rather than adding to it, so 120 followed by an update
            // with Score 90 leaves 90.
            TotalPoints = infoUpdateModel.Score;
            IsParticipant = infoUpdateModel.IsParticipant;
        }
    }
}
