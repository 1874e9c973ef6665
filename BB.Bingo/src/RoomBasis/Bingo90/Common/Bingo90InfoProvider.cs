/*
 * Holds Bingo 90 room info built from the module DTO during collection. Collect converts the
 * bingo_90 entry when present and reports the module as active once an info model exists.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.Bingo90.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.Bingo90.Common
{
    internal class Bingo90InfoProvider : IBingo90InfoProvider, IModuleCollector
    {
        private readonly IBingo90DataConverter _bingo90DataConverter;

        public Bingo90InfoProvider(IBingo90DataConverter bingo90DataConverter)
        {
            _bingo90DataConverter = bingo90DataConverter;
        }

        /// <summary>
        /// Once set by Collect, InfoModel is never cleared, so a later Collect with no bingo_90
        /// entry still reports active.
        /// </summary>
        public bool IsActive => InfoModel != null;

        /// <summary>
        /// Throws NullReferenceException if read before a Collect that supplied a bingo_90 entry.
        /// </summary>
        public string SkinName => InfoModel.SkinName;
        
        public string Id => "bingo_90";
        
        public ModuleType Type => ModuleType.Basis;
        
        public Bingo90InfoModel InfoModel { get; private set; }
        
        public Bingo90Config Config { get; set; } = Bingo90Config.Default;

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var dto = modulesDto.bingo_90;
            if (dto != null)
            {
                InfoModel = _bingo90DataConverter.ToInfoModel(dto);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
