/*
 * Declares the converter that builds the Lightning info, round and mini-game models from a
 * LightningDto, with one method for each model.
 */
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Lightning.Common
{
  internal interface ILightningDataConverter
  {
    LightningInfoModel ToInfoModel(LightningDto dto);

    LightningRoundModel ToRoundModel(LightningDto dto);

    LightningMiniGameModel ToMiniGameModel(LightningDto dto);
  }
}
