/*
 * Turns the server's big-win data and mode data into the read-only models the big-win module works
 * with. ToInfoModel builds one info model from both sources: the won flag and type come from the
 * big-win data, the jackpot wheel is optional, and each mode becomes a model whose bundles are
 * each mapped to a per-bundle big-win entry. An unrecognised type string throws, so a single bad
 * bundle fails the whole conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.BigWin.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.BigWin.Common
{
    internal class BigWinDataConverter : IBigWinDataConverter
    {
        public BigWinInfoModel ToInfoModel(BigWinDto bigWinDto, BffDto bffDto)
        {
            return new BigWinInfoModel(
                bigWinDto.is_won,
                GetBigWinType(bigWinDto.big_win_type),
                ToWheelModel(bigWinDto.jackpot_wheel),
                ToModesModel(bffDto)
                );
        }

        /// <summary>
        /// Mode and bundle order is kept. Each bundle's index is its position in the mode's bundle
        /// array, which is what GetBadgeInfo later matches on.
        /// </summary>
        private static IReadOnlyList<BigWinModeModel> ToModesModel(BffDto bffDto)
        {
            return bffDto.modes
                .Select(m => new BigWinModeModel(
                    m.modeId,
                    m.bundles.Select(CreateBigWinModel).ToArray(m.bundles.Length),
                    m.screenRewards.bigWin)
                )
                .ToArray(bffDto.modes.Length);
        }

        /// <summary>
        /// A missing wheel gives null, not an empty model, so users of the info model must check
        /// for it. Each wedge's reward goes through RewardDataConverter.
        /// </summary>
        private static JackpotWheelModel ToWheelModel(JackpotWheelDto dto)
        {
            if (dto == null)
            {
                return null;
            }
            return new JackpotWheelModel(dto.jackpot_amount, dto.position, dto.bigger_prize_mode_id,
                dto.wedges.Select((w) => new WheelWedgeModel(w.position, w.is_jackpot, RewardDataConverter.ToModel(w.reward)))
                    .ToArray(dto.wedges.Length));
        }

        /// <summary>
        /// The index comes from Select's index overload and is zero-based, so the third bundle in a
        /// mode gets 2.
        /// </summary>
        private static BigWinBundleModel CreateBigWinModel(BundleDto dto, int index)
        {
            var bigWinType = GetBigWinType(dto.bigWin.bigWinType);
            return new BigWinBundleModel(dto.bigWin.enabled, bigWinType, index);
        }

        /// <summary>
        /// Matching is exact and case-sensitive. For example, "royalWin" maps to RoyalWin, but
        /// "RoyalWin" or any other unlisted string throws InvalidOperationException.
        /// </summary>
        private static BigWinType GetBigWinType(string bigWinType)
        {
            if (bigWinType.IsNullOrEmpty())
            {
                return BigWinType.None;
            }
            switch (bigWinType)
            {
                case "epicWin": return BigWinType.EpicWin;
                case "gloriousWin": return BigWinType.GloriousWin;
                case "royalWin": return BigWinType.RoyalWin;
                case "bigWin": return BigWinType.BigWin;
                default: throw new InvalidOperationException($"Cannot convert big win type of type: {bigWinType}");
            }
        }
    }
}
