/*
 * Holds the blackout module state collected from the server's module list. It is active once
 * Collect has seen a non-null blackout entry, and its skin name comes from that entry's model.
 */
namespace BB.Bingo.RoomModules.BlackOut.Common
{
    using BB.Bingo.Room.Modules.Common;
    using Features.Communication.Authentication.Dto;
    using Room.Modules.Common;
    using Room.Modules.Common.Models;
    using Models;

    internal class BlackOutInfoProvider : IBlackOutInfoProvider, IModuleCollector
    {
        private BlackOutInfoModel InfoModel { get; set; }

        public bool IsActive => InfoModel != null;
        public string SkinName => InfoModel.SkinName;
        public string Id => "blackout";
        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var dto = modulesDto.blackout;
            // A null entry leaves any earlier model in place, so IsActive keeps its previous
            // value.
            if (dto != null)
                InfoModel = dto.ToModel();
            return new CollectResult(Id,Type, IsActive);
        }
    }
}
