/*
 * Holds the city preloader model collected from the city's modules DTO. Collect converts the
 * city_preloader section when it is present and leaves Model unchanged when it is absent. IsActive
 * reports whether a model exists, and the result carries the fixed id, the PlugIn type and that
 * flag.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.CityPreloader.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.CityPreloader.Common
{
    internal class CityPreloaderInfoProvider : IModuleCollector, ICityPreloaderInfoProvider
    {
        private readonly ICityPreloaderDataConverter _dataConverter;

        public CityPreloaderInfoProvider(ICityPreloaderDataConverter dataConverter) => _dataConverter = dataConverter;

        public bool IsActive => Model != null;
        /// <summary>
        /// SkinName dereferences Model, so read it only while IsActive is true.
        /// </summary>
        public string SkinName => Model.SkinName;
        public string Id => "city_preloader";
        public ModuleType Type => ModuleType.PlugIn;

        public CityPreloaderModel Model { get; private set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var dto = modulesDto.city_preloader;
            if (dto != null)
                Model = _dataConverter.ConvertToCityPreloaderModel(dto);

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
