/*
 * Holds the flash-alert settings read by the card controllers and reports the module's activity.
 * The delay and flag properties are set from outside, and Collect only derives IsActive.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Common;

namespace BB.Bingo.RoomModules.FlashAlert.Common
{
  internal class FlashAlertInfoProvider : IFlashAlertInfoProvider, IModuleInfoProvider, IModuleCollector
  {
    public bool IsActive { get; private set; }

    public string Id => "flash_alert";

    public ModuleType Type => ModuleType.PlugIn;

    public int FlashBallDelayMs { get; set; }

    public int FlashBingoDelayMs { get; set; }

    public bool HasDaubAlert { get; set; }

    public bool HasBingoAlert { get; set; }

    public CollectResult Collect(CityModuleDto data)
    {
      // Activity comes from bingo card options in the city data. IsActive is never set back to
      // false here, so once a Collect sees those options it stays true.
      if (data.game_options?.bingoCards != null)
      {
        IsActive = true;
      }
      return new CollectResult(Id, Type, IsActive);
    }
  }
}
