/*
 * Gathers the X-to-go module's state from a city module DTO: Collect converts its xtg part into an
 * info model, stores it, and reports this module's id, plug-in type and whether that model exists.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.XToGo.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.XToGo.Common
{
    internal class XToGoInfoProvider : IXToGoInfoProvider, IModuleCollector
    {
        private readonly IXToGoDataConverter _xToGoDataConverter;

        public XToGoInfoProvider(IXToGoDataConverter xToGoDataConverter)
        {
            _xToGoDataConverter = xToGoDataConverter;
        }

        public bool IsActive => InfoModel != null;
        /// <summary>
        /// Reading this while IsActive is false dereferences a null model, so callers check
        /// IsActive after Collect first.
        /// </summary>
        public string SkinName => InfoModel.SkinName;
        public string Id => "xtg";
        public XToGoInfoModel InfoModel { get; private set; }
        public XToGoConfig Config { get; set; }
        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto dto)
        {
            InfoModel = _xToGoDataConverter.ToInfoModel(dto.xtg);
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
