/*
 * Reads the communal-symbol entry from the modules DTO and converts it into the info model. It
 * reports the module's id, its plug-in type and whether it is active. It also holds the config
 * that other parts read.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common
{
    internal class CommunalSymbolInfoProvider : ICommunalSymbolInfoProvider, IModuleCollector
    {
        private readonly ICommunalSymbolDataConverter _communalSymbolDataConverter;
        /// <summary>
        /// The module is active only after Collect has seen a communal_symbol entry.
        /// </summary>
        public bool IsActive => InfoModel != null;
        /// <summary>
        /// Until InfoModel is set, reading this throws NullReferenceException.
        /// </summary>
        public string SkinName => InfoModel.SkinName;
        public string Id => "communal_symbol";
        public ModuleType Type => ModuleType.PlugIn;
        public CommunalSymbolInfoModel InfoModel { get; private set; }
        public CommunalSymbolConfig Config { get; set; }
        
        public CommunalSymbolInfoProvider(ICommunalSymbolDataConverter communalSymbolDataConverter)
        {
            _communalSymbolDataConverter = communalSymbolDataConverter;
        }
        
        public CollectResult Collect(CityModuleDto modulesDto)
        {
            // When the entry is absent, InfoModel keeps whatever an earlier Collect stored.
            if (modulesDto.communal_symbol is { } dto)
                InfoModel = _communalSymbolDataConverter.ToInfoModel(dto);

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
