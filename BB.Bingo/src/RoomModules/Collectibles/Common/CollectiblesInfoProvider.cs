/*
 * Holds the collectibles module state taken from the city module DTO. Collect converts its
 * collectibles_table part and reports the module id, the plug-in type and the activity. IsActive
 * is true only when the converted model is not null.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Collectibles.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Collectibles.Common
{
    internal class CollectiblesInfoProvider : ICollectiblesInfoProvider, IModuleCollector
    {
        private readonly ICollectiblesDataConverter _collectiblesDataConverter;

        public CollectiblesInfoProvider(ICollectiblesDataConverter collectiblesDataConverter)
        {
            _collectiblesDataConverter = collectiblesDataConverter;
        }

        public bool IsActive => InfoModel != null;

        /// <summary>
        /// Dereferences InfoModel, so reading it before Collect, or while the module is inactive,
        /// throws NullReferenceException.
        /// </summary>
        public string SkinName => InfoModel.SkinName;

        public string Id => "collectibles_table";

        public ModuleType Type => ModuleType.PlugIn;

        public CollectiblesInfoModel InfoModel { get; private set; }
        
        /// <summary>
        /// Set from outside and read by the table controller's constructor, so it must be assigned
        /// before that controller is built.
        /// </summary>
        public CollectiblesConfig Config { get; set; }

        public CollectResult Collect(CityModuleDto dto)
        {
            InfoModel = _collectiblesDataConverter.ToInfoModel(dto.collectibles_table);
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
