/*
 * Collects the stats panel part of module data. When that part is present, it is converted into
 * InfoModel, and the module reports itself active. A later Collect without stats data keeps the
 * earlier model, so IsActive stays true once it has been set.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.Stats.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.Stats.Common
{
    internal sealed class StatsInfoProvider : IStatsInfoProvider, IModuleCollector
    {
        private readonly IStatsDataConverter _dataConverter;

        public StatsInfoProvider(IStatsDataConverter dataConverter)
        {
            _dataConverter = dataConverter;
        }

        public bool IsActive => InfoModel != null;

        public StatsInfoModel InfoModel { get; private set; }

        public string Id => "stats_panel";

        public ModuleType Type => ModuleType.Basis;

        public CollectResult Collect(CityModuleDto data)
        {
            var moduleInfoDto = data.stats_panel;
            // With no stats data this skips conversion, and the result reports the current
            // IsActive.
            if (moduleInfoDto != null)
            {
                InfoModel = _dataConverter.ToInfoModel(moduleInfoDto);
            }
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
