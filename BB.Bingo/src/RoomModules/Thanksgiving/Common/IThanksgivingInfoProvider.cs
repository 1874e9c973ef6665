/*
 * Thanksgiving info provider, also a skin info provider, exposing mini game activity and the info,
 * round, mini game, summary and boost models.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;

namespace BB.Bingo.RoomModules.Thanksgiving.Common
{
    internal interface IThanksgivingInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        bool IsMiniGameActive { get; }
        ThanksgivingInfoModel InfoModel { get; }
        /// <summary>
        /// Config is the only member callers can set.
        /// </summary>
        ThanksgivingConfig Config { get; set; }
        ThanksgivingRoundModel RoundModel { get; }
        ThanksgivingMiniGameModel MiniGameModel { get; }
        ThanksgivingSummaryModel SummaryModel { get; }
        ThanksgivingBoostModel BoostModel { get; }
    }
}
