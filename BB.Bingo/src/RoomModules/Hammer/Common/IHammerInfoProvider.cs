/*
 * Hammer module state: info, round and mini-game models and an EggFilling flag. UpdateBadgeValue
 * sets the badge value, and BadgeDataUpdate is the event for badge data.
 */
using BB.Bingo.RoomModules.Hammer.Common.Models;
using System;
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomModules.Hammer.Common
{
    public interface IHammerInfoProvider: IModuleInfoProvider, ISkinInfoProvider
    {
        event Action BadgeDataUpdate;
        HammerInfoModel InfoModel { get; }
        HammerRoundModel RoundModel { get; }
        HammerMinigameModel MinigameModel { get; }
        void UpdateBadgeValue(int value);
        bool EggFilling { get; }
    }
}
