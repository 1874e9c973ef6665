/*
 * Turns server payloads into Slots Arena models. A game-settings response is read under the single
 * key slotsArenaGrid, deserialized into a grid DTO, and each city entry is mapped to a city model
 * with a category. A games-stats response is mapped to one stats model per item, pairing a city id
 * with its player count. Keys exposes the same key string that ToModel looks up.
 */
namespace BB.Features.Facelift.SlotsArena.Communication
{
    using Common.Models;
    using BB.Features.Communication.GameSettings;
    using BB.Features.Communication.GameSettings.Dto;
    using BB.Features.Communication.GamesStats.Dto;
    using BB.Features.Facelift.SlotsArena.Communication.Dto;
    using BB.Utils;

    public class SlotsArenaDataConverter : ISlotsArenaDataConverter
    {
        private const string SlotsArenaGridKey = "slotsArenaGrid";

        private readonly IGameSettingsSerializer _gameSettingsSerializer;

        public string[] Keys { get; } = { SlotsArenaGridKey };

        public SlotsArenaDataConverter(IGameSettingsSerializer gameSettingsSerializer)
        {
            _gameSettingsSerializer = gameSettingsSerializer;
        }

        public SlotsArenaGridSettingModel ToModel(GameSettingsResponse dto)
        {
            // Only the raw value stored under the grid key is passed to the serializer; no other
            // key of the response is read here.
            var slotsArenaGridSettingDto = _gameSettingsSerializer.Deserialize<SlotsArenaGridSettingDto>(dto.values[SlotsArenaGridKey]);

            var categories = slotsArenaGridSettingDto.cities.SelectArray(ToCitiesModel); 

            return new SlotsArenaGridSettingModel(categories);
        }

        public SlotsArenaStatsModel ToStatsModel(GamesStatsResponse dto)
        {
            var gameStatsItems = dto.payload.gameStatsItems.SelectArray(ToStatsItemModel);

            return new SlotsArenaStatsModel(gameStatsItems);
        }

        private static SlotsArenaGridCitiesModel ToCitiesModel(SlotsArenaGridCitiesDto dto)
        {
            // Regular is the fallback: any type string other than the three exact, case-sensitive
            // matches below, including null, leaves it unchanged, so both "Featured" and "vip"
            // give Regular.
            var slotsArenaCategory = SlotsArenaCityType.Regular;

            switch (dto.type)
            {
                case "featured":
                    slotsArenaCategory = SlotsArenaCityType.Featured;
                    break;
                    
                case "high_roller":
                    slotsArenaCategory = SlotsArenaCityType.HighRoller;
                    break;
                    
                case "seasonal":
                    slotsArenaCategory = SlotsArenaCityType.Seasonal;
                    break;
            }

            return new SlotsArenaGridCitiesModel(dto.cityId, slotsArenaCategory);
        }

        private static SlotsArenaCityStatsModel ToStatsItemModel(GamesStatsItemsDto dto)
        {
            return new SlotsArenaCityStatsModel(dto.cityId, dto.playersCount);
        }
    }
}
