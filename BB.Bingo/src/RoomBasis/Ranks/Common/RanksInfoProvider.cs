/*
 * Collects the ranks section of a city module payload as a basis module with the id "ranks".
 * Collect converts the DTO when it is present and reports the module as active once any payload
 * has supplied ranks data.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomBasis.Ranks.Common
{
    internal class RanksInfoProvider : IRanksInfoProvider, IModuleCollector
    {
        private readonly IRanksDataConverter _dataConverter;

        public RanksInfoProvider(IRanksDataConverter dataConverter)
        {
            _dataConverter = dataConverter;
        }

        public bool IsActive => InfoModel != null;

        public string Id => "ranks";
        public ModuleType Type => ModuleType.Basis;
        public RanksInfoModel InfoModel { get; private set; }

        public CollectResult Collect(CityModuleDto data)
        {
            var dto = data.ranks;
            // A payload without ranks leaves the previous model in place, so the module stays
            // active after it has been collected once.
            if (dto != null)
            {
                InfoModel = _dataConverter.ToInfoModel(dto);
            }
            
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
