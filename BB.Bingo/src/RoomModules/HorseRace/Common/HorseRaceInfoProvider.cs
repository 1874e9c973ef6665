/*
 * Holds the horse-race models collected from the city modules DTO and reports whether the module
 * is active. It uses the data converter to build both models from the horse_race entry during
 * Collect.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.HorseRace.Common
{
    internal class HorseRaceInfoProvider : IHorseRaceInfoProvider, IModuleCollector
    {
        private readonly IHorseRaceDataConverter _horseRaceDataConverter;

        public HorseRaceInfoProvider(IHorseRaceDataConverter horseRaceDataConverter)
        {
            _horseRaceDataConverter = horseRaceDataConverter;
        }

        public HorseRaceInfoModel InfoModel { get; private set; }
        public HorseRaceGameModel GameModel { get; private set; }
        public HorseRaceConfig Config { get; set; }

        /// <summary>
        /// Active exactly when an info model has been collected. SkinName dereferences InfoModel,
        /// so it throws while the module is inactive.
        /// </summary>
        public bool IsActive => InfoModel != null;
        public string SkinName => InfoModel.SkinName;
        public string Id => "horse_race";
        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var horseRaceDto = modulesDto.horse_race;

            // A missing horse_race entry leaves any previously collected models in place.
            if (horseRaceDto != null)
            {
                InfoModel = _horseRaceDataConverter.ToInfoModel(horseRaceDto);
                GameModel = _horseRaceDataConverter.ToGameModel(horseRaceDto);
            }

            return new CollectResult(Id, Type, this.IsActive);
        }
    }
}
