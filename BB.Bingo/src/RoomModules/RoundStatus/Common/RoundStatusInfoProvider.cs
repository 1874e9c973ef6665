/*
 * Registers the round status module with the room's module collection: Collect converts the DTO's
 * round_status section through the converter and reports the module active only when that produced
 * an info model. The stored model, big-win tier and skin name are then read by the other round
 * status classes, such as the path resolver.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.RoundStatus.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.RoundStatus.Common
{
    internal class RoundStatusInfoProvider : IRoundStatusInfoProvider, IModuleCollector
    {
        public RoundStatusInfoProvider(IRoundStatusDataConverter roundStatusDataConverter)
        {
            _roundStatusDataConverter = roundStatusDataConverter;
        }
        
        public bool IsActive => InfoModel != null;
        /// <summary>
        /// Throws when InfoModel is null, so read it only once IsActive is true.
        /// </summary>
        public string SkinName => InfoModel.SkinName;
        public RoundStatusInfoModel InfoModel { get; private set; }
        public BigWinType BigWinType { get; private set; }
        public RoundStatusConfig Config { get; set; }
        
        // IModuleInfoProvider
        
        public string Id => "round_status";
        public ModuleType Type => ModuleType.PlugIn;
        
        // Methods
        
        public CollectResult Collect(CityModuleDto dto)
        {
            InfoModel = _roundStatusDataConverter.ToInfoModel(dto.round_status);
            BigWinType = _roundStatusDataConverter.ToBigWinType(dto.round_status);
            return new CollectResult(Id, Type, IsActive);
        }
        
        // Fields

        private readonly IRoundStatusDataConverter _roundStatusDataConverter;
    }
}
