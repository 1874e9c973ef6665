/*
 * Adds the pirate info, round and mini-game models and two config models to the module and skin
 * contracts. The configs are read through getters.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Pirate.Common.Models;
namespace BB.Bingo.RoomModules.Pirate.Common {
    internal interface IPirateInfoProvider :
        IModuleInfoProvider,
        ISkinInfoProvider {
        PirateInfoModel InfoModel { get; }
        PirateRoundModel RoundModel { get; }
        PirateMinigameModel MinigameModel { get; }

        PirateConfigModel GeneralConfig { get; }
        PirateMiniGameConfigModel MinigameConfig { get; }

        /// <summary>
        /// The only way to write the configs. Both are passed together in one call.
        /// </summary>
        void SetConfigs(PirateConfigModel generalConfig, PirateMiniGameConfigModel minigameConfig);
    }
}
