using System;
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.PlayerTournament.Common.Models;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.PlayerTournament.Models;
using BB.Features.PlayerTournament.Utils;
using BB.Features.StyleUi;
using Core.Utils;

namespace BB.Bingo.RoomModules.PlayerTournament.Common
{
    /// <summary>
    /// Turns server tournament and contest payloads into module models.
    /// </summary>
    internal class PlayerTournamentModuleDataConverter : IPlayerTournamentModuleDataConverter
    {
        /// <summary>
        /// Maps the four tracker modifiers to ticker item types; any other modifier has no entry
        /// here.
        /// </summary>
        private static readonly Dictionary<BingoModifiers, PlayerTournamentItemType>
            BingoModifierTournamentItemTypesMap =
                new Dictionary<BingoModifiers, PlayerTournamentItemType>
                {
                    [BingoModifiers.TournamentsTrackerFirst] = PlayerTournamentItemType.Ticker1,
                    [BingoModifiers.TournamentsTrackerSecond] = PlayerTournamentItemType.Ticker2,
                    [BingoModifiers.TournamentsTrackerThird] = PlayerTournamentItemType.Ticker3,
                    [BingoModifiers.TournamentsTrackerFourth] = PlayerTournamentItemType.Ticker4
                };

        private readonly IPlayerTournamentHelper _playerTournamentHelper;
        private readonly IStyleUiConverter _styleUiConverter;

        public PlayerTournamentModuleDataConverter(IStyleUiConverter styleUiConverter,
            IPlayerTournamentHelper playerTournamentHelper)
        {
            _styleUiConverter = styleUiConverter;
            _playerTournamentHelper = playerTournamentHelper;
        }

        public ContestScoreUpdateModel ToContestScoreUpdateModel(ContestScoreUpdateDto dto)
        {
            return new ContestScoreUpdateModel(dto.runId, dto.rank, dto.prevScore, dto.score,
                dto.externalEventMessageId, CreateItemModels(dto));
        }

        private static IReadOnlyList<PlayerTournamentItemModel> CreateItemModels(ContestScoreUpdateDto dto)
        {
            // A missing values map yields an empty list, never null.
            if (dto.values == null)
                return Array<PlayerTournamentItemModel>.Empty;

            var items = new List<PlayerTournamentItemModel>(dto.values.Count);
            foreach (KeyValuePair<string, int> pair in dto.values)
            {
                // Keys unknown to the bingo modifier map are skipped silently.
                if (!BingoCardsConstants.BingoModifiersMap.TryGetValue(pair.Key, out var mod))
                    continue;

                // The indexer throws if a known key maps to a modifier that is not one of the four
                // trackers.
                items.Add(new PlayerTournamentItemModel(BingoModifierTournamentItemTypesMap[mod], pair.Value));
            }

            return items;
        }
    }
}
