/*
 * Maps jackpot DTOs received from the server into the module's models: the room info with its
 * per-mode indicator states, meter updates keyed by target mode, and a win record with the
 * winner's avatar. Each method is a stateless one-shot conversion. Millisecond timestamps are cut
 * to whole seconds before being turned into a DateTime.
 */
using System;
using System.Linq;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Dto;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.User.Avatar;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.BigWinJackpot.Common
{
    internal class BigWinJackpotDataConverter : IBigWinJackpotDataConverter
    {
        /// <summary>
        /// A disabled DTO returns the shared Disabled instance without reading the indicator, so
        /// the indicator can be absent in that case. Each state's dictionary key becomes that
        /// state's mode id.
        /// </summary>
        public BigWinJackpotInfoModel ToInfoModel(BigWinJackpotDto dto)
        {
            if (!dto.enabled)
            {
                return BigWinJackpotInfoModel.Disabled;
            }

            var indicatorDto = dto.indicator;
            return new BigWinJackpotInfoModel(
                dto.skinName,
                indicatorDto.states.ToDictionary(kvp => kvp.Key, kvp => ToIndicatorStateModel(kvp.Key, kvp.Value)),
                indicatorDto.supportedBundleIds);
        }

        public BigWinJackpotIndicatorModel ToBigWinJackpotIndicatorModel(BigWinJackpotUpdateDataDto dto)
        {
            var updateModels = new System.Collections.Generic.Dictionary<int, BigWinJackpotIndicatorModeModel>();
            foreach (var item in dto.updates)
            {
                // Dictionary.Add throws ArgumentException if two updates share a targetMode, so
                // each mode can appear at most once per update batch.
                updateModels.Add(item.targetMode, new BigWinJackpotIndicatorModeModel()
                {
                    Timestamp = FromMiliseconds(item.timestamp),
                    Rate = item.rate,
                    Value = item.meter
                });
            }
            
            return new BigWinJackpotIndicatorModel(updateModels);
        }

        public BigWinJackpotWinModel ToBigWinJackpotWinModel(BigWinJackpotWinDataDto dto)
        {
            return new BigWinJackpotWinModel(
                FromMiliseconds(dto.timestamp),
                dto.targetMode,
                dto.meter,
                dto.rate,
                UserAvatarConverter.ToModel(dto.avatar),
                dto.frameId,
                dto.username,
                dto.amount
                );
        }

        private static BigWinJackpotIndicatorStateModel ToIndicatorStateModel(int modeId, BigWinJackpotIndicatorStateDto dto)
        {
            return new BigWinJackpotIndicatorStateModel(modeId, dto.active, dto.flip, dto.targetMode, dto.maxValue);
        }

        /// <summary>
        /// Integer division drops the sub-second part before the ToDateTime extension is applied:
        /// 1500 ms becomes 1 and 999 ms becomes 0.
        /// </summary>
        private static DateTime FromMiliseconds(long time)
        {
            return (time / 1000).ToDateTime();
        }
    }
}
