/*
 * Supplies the history rack module to the room module collector. Collect reads the history_rack
 * section of the city module data, converts it to an info model and reports the module as active
 * once a model exists.
 */
using BB.Bingo.Room.Modules.Common;
using ModuleType = BB.Bingo.Room.Modules.Common.ModuleType;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.HistoryRack.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.HistoryRack.Common
{
    internal class HistoryRackInfoProvider : IHistoryRackInfoProvider, IModuleCollector
    {
        private readonly IHistoryRackDataConverter _dataConverter;

        public HistoryRackInfoProvider(IHistoryRackDataConverter dataConverter)
        {
            _dataConverter = dataConverter;
        }

        /// <summary>
        /// Active means a model has been collected at least once.
        /// </summary>
        public bool IsActive => InfoModel != null;
        public string Id { get; } = "history_rack";
        public ModuleType Type => ModuleType.PlugIn;
        public HistoryRackInfoModel InfoModel { get; private set; }

        public CollectResult Collect(CityModuleDto data)
        {
            HistoryRackDto historyRack = data.history_rack;

            // A null section leaves any earlier InfoModel in place, so a provider that was already
            // active stays active.
            if (historyRack != null)
            {
                InfoModel = _dataConverter.ToInfoModel(historyRack);
            }
            
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
