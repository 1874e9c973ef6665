/*
 * Keeps the room header settings from the modules DTO: Collect converts the roomHeader section
 * when it is present, and activity is reported by whether a model has been set so far.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.Header.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.Header.Common
{
    internal class HeaderInfoProvider : IHeaderInfoProvider, IModuleCollector
    {
        public bool IsActive => InfoModel != null;

        /// <summary>
        /// Throws NullReferenceException if read before any Collect has supplied a roomHeader
        /// section, because InfoModel starts out null.
        /// </summary>
        public string SkinName => InfoModel.SkinName;

        public string Id => "roomHeader";

        public ModuleType Type => ModuleType.Basis;

        public HeaderInfoModel InfoModel { get; private set; }
        
        private readonly IHeaderDataConverter _headerDataConverter;

        public HeaderInfoProvider(IHeaderDataConverter headerDataConverter)
        {
            _headerDataConverter = headerDataConverter;
        }
        
        public CollectResult Collect(CityModuleDto modulesDto)
        {
            HeaderDto headerDto = modulesDto.roomHeader;
            // A missing section leaves the previous model in place rather than clearing it.
            if (headerDto != null)
                InfoModel = _headerDataConverter.ToInfoModel(headerDto);
            
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
