using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Craft.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Craft.Common
{
    /// <summary>
    /// The room's module collector of the craft event (the city modules' "craft" block): the
    /// event is active once a block has come; a later payload without one keeps the models.
    /// </summary>
    internal class CraftInfoProvider : ICraftInfoProvider, IModuleCollector
    {
        private readonly ICraftDataConverter _craftDataConverter;

        public CraftInfoProvider(ICraftDataConverter craftDataConverter)
        {
            _craftDataConverter = craftDataConverter;
        }

        public bool IsActive => InfoModel != null;

        public string SkinName => InfoModel.ThemeName;

        public string Id => "craft";

        public ModuleType Type => ModuleType.PlugIn;

        public CraftInfoModel InfoModel { get; private set; }

        public CraftRoundModel RoundModel { get; private set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var craftDto = modulesDto.craft;
            if (craftDto != null)
            {
                InfoModel = _craftDataConverter.ToInfoModel(craftDto);
                RoundModel = _craftDataConverter.ToRoundModel(craftDto);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
