/*
 * Adds read-only PlainTrail info, pre-round, mini-game and summary models to the module and skin
 * contracts, with a flag for an active mini-game.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.PlainTrail.Common.Models;
namespace BB.Bingo.RoomModules.PlainTrail.Common {
    internal interface IPlainTrailInfoProvider :
        IModuleInfoProvider,
        ISkinInfoProvider {
        /// <summary>
        /// The only member with a setter, so the config can be replaced after the provider is
        /// built.
        /// </summary>
        PlainTrailConfig Config { get; set; }
        PlainTrailInfoModel InfoModel { get; }
        PlainTrailPreRoundModel PreRoundModel { get; }
        PlainTrailMiniGameModel MiniGameModel { get; }
        PlainTrailSummaryModel SummaryModel { get; }

        bool IsMiniGameActive { get; }
    }
}
