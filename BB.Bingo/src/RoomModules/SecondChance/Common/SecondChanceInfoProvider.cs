/*
 * Collects second-chance settings from the city module data and keeps the latest model. Collect
 * decides whether the module is active. Only when second chance is enabled and its data is present
 * does it convert the DTO into a new model. Otherwise Model keeps its previous value, which starts
 * as Empty.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.SecondChance.Common.Models;
using BB.Bingo.RoomModules.SecondChance.Converters;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.SecondChance.Common
{
    internal class SecondChanceInfoProvider : ISecondChanceInfoProvider, IModuleCollector
    {
        public SecondChanceInfoProvider()
        {
            Model = SecondChanceModel.Empty;
        }
        
        public SecondChanceModel Model { get; private set; }
        public bool IsActive { get; private set; }
        public string Id => "second_chance";
        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var dto = modulesDto.shadow_card_second_chance;
            var isSecondChanceActivated = dto != null && dto.second_chance_enabled && dto.second_chance_data != null;
            // For example, with second_chance_enabled false but shadow_card set, IsActive is true
            // while Model is left unchanged.
            IsActive = isSecondChanceActivated || modulesDto.game_options == null || modulesDto.shadow_card != null;

            if (IsActive && isSecondChanceActivated)
                Model = dto.ToModel();

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
