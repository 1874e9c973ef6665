/*
 * Is a game settings data processor for SlotsArenaGridSettingModel and also converts a
 * GamesStatsResponse into a SlotsArenaStatsModel.
 */
namespace BB.Features.Facelift.SlotsArena.Communication
{
    using BB.Features.Communication.GamesStats.Dto;
    using BB.Features.Communication.GameSettings;
    using BB.Features.Facelift.SlotsArena.Common.Models;

    public interface ISlotsArenaDataConverter : IGameSettingsDataProcessor<SlotsArenaGridSettingModel>
    {
        SlotsArenaStatsModel ToStatsModel(GamesStatsResponse dto);
    }
}
