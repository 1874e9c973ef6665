/*
 * Collects this module's settings from the city modules DTO. When the highlight_winning_pattern
 * section is present, it is converted into InfoModel. IsActive reports whether a model has been
 * set, and Collect returns that flag with the module id and the plug-in type.
 */
using BB.Bingo.RoomModules.HighlightWinningPattern.Common.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.HighlightWinningPattern.Common
{
    internal class HighlightWinningPatternInfoProvider : IHighlightWinningPatternInfoProvider, IModuleCollector
    {
        private readonly IHighlightWinningPatternDataConverter _dataConverter;

        public HighlightWinningPatternInfoProvider(IHighlightWinningPatternDataConverter dataConverter)
        {
            _dataConverter = dataConverter;
        }

        [CanBeNull]
        public HighlightWinningPatternInfoModel InfoModel { get; private set; }

        public bool IsActive => InfoModel != null;

        public string Id => "highlight_winning_pattern";
        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var dto = modulesDto.highlight_winning_pattern;

            // An absent section leaves InfoModel as it was, so a model set by an earlier Collect
            // stays and IsActive stays true.
            if (dto != null)
            {
                InfoModel = _dataConverter.ToInfoModel(dto);
            }
            
            return new CollectResult(Id, Type, IsActive);
        }
    }
}
