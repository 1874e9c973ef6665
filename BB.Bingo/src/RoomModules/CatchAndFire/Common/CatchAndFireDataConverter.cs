/*
 * Turns a CatchAndFireDto into the feature's info, round and mini-game models. The info model
 * comes straight from the skin name and widget type. The injected dynamic-to-static converter
 * builds the round and mini-game models from the current map and progress, after the pre-round
 * side widgets and their rewards are converted here.
 */
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.RoomModules.CatchAndFire.Common
{
    internal class CatchAndFireDataConverter : ICatchAndFireDataConverter
    {
        private readonly ICatchAndFireDynamicToStaticModelConverter _dynamicToStaticModelConverter;

        public CatchAndFireDataConverter(ICatchAndFireDynamicToStaticModelConverter dynamicToStaticModelConverter)
        {
            _dynamicToStaticModelConverter = dynamicToStaticModelConverter;
        }

        public CatchAndFireInfoModel ToInfoModel(CatchAndFireDto dto)
        {
            return new CatchAndFireInfoModel(dto.skinName, dto.widgetType);
        }

        public CatchAndFireRoundModel ToRoundModel(CatchAndFireDto dto)
        {
            return _dynamicToStaticModelConverter.ConvertRoundModel(dto.currentMap, dto.widgets.SelectArray(ToPreRoundSideWidgetModel), dto.currentProgress, dto.isRoundWidgetActive);
        }

        public CatchAndFireMiniGameModel ToMiniGameModel(CatchAndFireDto dto)
        {
            // A dto without a mini game yields null, so callers must handle a missing mini-game
            // model.
            if (dto.miniGame != null)
            {
                return _dynamicToStaticModelConverter.ConvertMiniGameModel(dto.miniGame, dto.currentMap, dto.currentProgress);
            }

            return null;
        }

        private static CatchAndFirePreRoundSideWidgetModel ToPreRoundSideWidgetModel(CatchAndFirePreRoundSideWidgetDto dto)
        {
            return new CatchAndFirePreRoundSideWidgetModel(dto.tier, dto.rewards.SelectArray<RewardDto, RewardModel>(r => RewardDataConverter.ToModel(r)));
        }
    }
}
