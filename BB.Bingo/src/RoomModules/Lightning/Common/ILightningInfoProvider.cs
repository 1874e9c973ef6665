/*
 * Declares the Lightning info provider, which exposes the info, round and mini-game models, the
 * jackpot amounts, the config and whether the mini-game is active. The config is the only member
 * with a setter, SetConfig.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using Monosyne.Scene;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Lightning.Common
{
  internal interface ILightningInfoProvider : IModuleInfoProvider, ISkinInfoProvider
  {
    bool IsMinigameActive { get; }

    LightningInfoModel InfoModel { get; }

    LightningRoundModel RoundModel { get; }

    LightningMiniGameModel MiniGameModel { get; }

    LightningConfig Config { get; }

    IReadOnlyList<LightningJackpotAmountModel> JackpotAmounts { get; }

    void SetConfig(LightningConfig config);
  }
}
