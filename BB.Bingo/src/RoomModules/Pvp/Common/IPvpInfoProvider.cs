/*
 * Stores Pvp module state (info, game data, round rewards and config) with a setter for each of
 * them, plus a reset for the last round model, on top of module and skin info.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Pvp.Common.Models;

namespace BB.Bingo.RoomModules.Pvp.Common
{
    internal interface IPvpInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        PvpInfoModel InfoModel { get; }
        PvpGameData GameData { get; }
        PvpRoundRewardsModel RoundRewardsModel { get; }
        PvpConfigModel Config { get; }

        void SetConfig(PvpConfigModel config);
        void SetLastRoundModel(PvpRoundRewardsModel rewardsModel);
        void SetGameData(PvpGameData gameData);
        void ResetLastRoundModel();
    }
}
