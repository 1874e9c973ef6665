/*
 * Turns server tournament DTOs into the models the bingo room uses. Each ToInfoModel overload
 * builds a PlayerTournamentInfoModel, one from the city tournament block and one from a contest
 * run, and both resolve the current and previous rank the same way. The contest-run version always
 * sets enabled to true and computes its end time from the remaining milliseconds. It also builds a
 * points dictionary keyed by item type. ToContestScoreUpdateModel maps live score updates and
 * turns the server's modifier keys into ticker item types with two lookups: string to modifier,
 * then modifier to ticker.
 */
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
using System.Linq;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.PlayerTournament.Common;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Bingo.RoomModules.PlayerTournament.Common
{
    internal class PlayerTournamentModuleDataConverter : IPlayerTournamentModuleDataConverter
    {
        /// <summary>
        /// Only the four tracker modifiers have entries, and CreateItemModels uses the indexer
        /// here, which throws KeyNotFoundException for any other modifier. So every server key that
        /// resolves to a modifier must resolve to one of these four.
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

        /// <summary>
        /// The city's tournament block. A missing rank keeps the last known one (oldRank), and the
        /// timer is the end date as a timestamp, as the other room modules' timers.
        /// </summary>
        public PlayerTournamentInfoModel ToInfoModel(CityPlayerTournamentDto dto, int? oldRank)
        {
            // Example: dto.rank 5 gives 5. A null rank with oldRank 3 gives 3, and both null gives
            // 0. The previous rank is oldRank ?? rank, so on the first conversion it equals the
            // current rank. The flag dto.rank != null tells a rank sent by the server apart from
            // one carried over.
            int rank = dto.rank ?? oldRank ?? 0;
            // inflow_type is cast straight to the enum, while the contest-run overload converts
            // its inflow type through the helper. This overload passes no item points (null).
            return new PlayerTournamentInfoModel(dto.tournament_id.ToString(), dto.enabled, dto.add_bff_badge,
                dto.theme_id, rank, oldRank ?? rank, dto.threshold ?? 0, dto.is_participant, dto.total_points,
                dto.rank != null, dto.timer?.ToDateTime(),
                dto.configs.SelectArraySafe(_styleUiConverter.ConvertToConfigsModel), dto.points_by_mode,
                (TournamentInflowType) dto.inflow_type, dto.is_show_inflow_animation, null);
        }

        /// <summary>
        /// A contest run: the end date is its time to finish from now, the rank and score are the
        /// player's, and the items give the points per item type.
        /// </summary>
        public PlayerTournamentInfoModel ToInfoModel(CityContestRunDto dto, int? oldRank, int[] pointsByMode)
        {
            // A run without user data gets the fallback rank and a score of 0, and its has-rank
            // flag is false.
            int? userRank = dto.user?.rank;
            int rank = userRank ?? oldRank ?? 0;
            return new PlayerTournamentInfoModel(dto.runId, true, dto.addBffBadge, dto.themeId, rank, oldRank ?? rank,
                dto.scoreThreshold ?? 0, dto.participant, dto.user?.score ?? 0, userRank != null,
                Time.Now.AddMilliseconds(dto.timeToFinishMs),
                dto.themeConfigs.SelectArraySafe(_styleUiConverter.ConvertToConfigsModel), pointsByMode,
                _playerTournamentHelper.ConvertToInflowType(dto.inflowType), dto.showInflowAnimation,
                dto.tournamentItems?.ToDictionary(i => i.type, i => i.points));
        }

        public ContestScoreUpdateModel ToContestScoreUpdateModel(ContestScoreUpdateDto dto)
        {
            return new ContestScoreUpdateModel(dto.runId, dto.rank, dto.prevScore, dto.score,
                dto.externalEventMessageId, CreateItemModels(dto));
        }

        private static IReadOnlyList<PlayerTournamentItemModel> CreateItemModels(ContestScoreUpdateDto dto)
        {
            // A missing values map gives an empty list instead of null.
            if (dto.values == null)
                return Array<PlayerTournamentItemModel>.Empty;

            var items = new List<PlayerTournamentItemModel>(dto.values.Count);
            foreach (KeyValuePair<string, int> pair in dto.values)
            {
                // Keys that the string map does not know are skipped silently, so unknown
                // modifiers add no item.
                if (!BingoCardsConstants.BingoModifiersMap.TryGetValue(pair.Key, out var mod))
                    continue;

                // Each kept pair becomes an item with its ticker type and the pair's integer
                // value.
                items.Add(new PlayerTournamentItemModel(BingoModifierTournamentItemTypesMap[mod], pair.Value));
            }

            return items;
        }
    }
}
