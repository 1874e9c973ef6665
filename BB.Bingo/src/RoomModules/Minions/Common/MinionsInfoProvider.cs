/*
 * Collects the minions part of a city modules DTO into info, round and summary models and reports
 * the module's state. IsActive simply means InfoModel is non-null. SkinName dereferences
 * InfoModel, so read it only while IsActive is true.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Minions.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Minions.Common
{
    internal class MinionsInfoProvider : IMinionsInfoProvider, IModuleCollector
    {
        private readonly IMinionsDataConverter _minionsDataConverter;

        public MinionsInfoProvider(IMinionsDataConverter minionsDataConverter)
        {
            _minionsDataConverter = minionsDataConverter;
        }

        public bool IsActive => InfoModel != null;
        public string SkinName => InfoModel.SkinName;
        public string Id => "minions";
        public ModuleType Type => ModuleType.PlugIn;

        public MinionsInfoModel InfoModel { get; private set; }
        public MinionsRoundModel RoundModel { get; private set; }
        public MinionsSummaryModel SummaryModel { get; private set; }

        public MinionsConfig Config { get; set; }

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            MinionsDto moduleDto = modulesDto.minions;
            // When the DTO has no minions entry, the models from any earlier Collect are kept, not
            // cleared. The result can therefore still report the module as active.
            if (moduleDto != null)
            {
                InfoModel = _minionsDataConverter.ToInfoModel(moduleDto);
                RoundModel = _minionsDataConverter.ToRoundModel(moduleDto);
                SummaryModel = _minionsDataConverter.ToSummaryModel(moduleDto);
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
