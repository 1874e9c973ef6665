/*
 * Read-only tournament details carried by a reward: item id, item type, points, theme, inflow type
 * and style configs. IsPlayerTournamentBingoInflowPoints reads InflowType to pick out bingo-inflow
 * points.
 */
using BB.Features.PlayerTournament.Common;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.StyleUi.Common.Models;

namespace BB.Features.Models.Rewards
{
    public class PlayerTournamentOptionsModel
    {
        public readonly string Id;
        public readonly PlayerTournamentItemType ItemType;
        public readonly TournamentInflowType InflowType;
        public readonly int Points;
        public readonly int ThemeId;
        public readonly StyleConfigsModel[] StyleConfigs;

        /// <summary>
        /// Parameter order differs from field order, with points and themeId before inflowType, so
        /// positional callers must follow this signature.
        /// </summary>
        public PlayerTournamentOptionsModel(string id, PlayerTournamentItemType itemType, int points, int themeId, TournamentInflowType inflowType, StyleConfigsModel[] styleConfigs)
        {
            Id = id;
            ItemType = itemType;
            InflowType = inflowType;
            Points = points;
            ThemeId = themeId;
            StyleConfigs = styleConfigs;
        }
    }
}
