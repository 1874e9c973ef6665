/*
 * Holds the module's current state as separate models for other parts of the module to read. Only
 * Config and SummaryModel have setters; every other member is read-only through this contract.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;

namespace BB.Bingo.RoomModules.WomenSoccer.Common
{
    internal interface IWomenSoccerInfoProvider : IModuleInfoProvider, ISkinInfoProvider
    {
        bool IsMiniGameActive { get; }

        WomenSoccerInfoModel InfoModel { get; }
        WomenSoccerConfig Config { get; set; }
        WomenSoccerMiniGameModel MiniGameModel { get; }
        WomenSoccerProgressModel ProgressModel { get; }
        WomenSoccerPreRoundTeaserModel TeaserModel { get; }

        WomenSoccerDisconnectionPopupsModel DisconnectionPopupsModel { get; }
        WomenSoccerSummaryModel SummaryModel { get; set; }
    }
}
