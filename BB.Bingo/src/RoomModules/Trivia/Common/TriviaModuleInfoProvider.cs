/*
 * Holds the trivia module state collected from the city modules DTO and reports whether the module
 * and its mini-game are active.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Trivia.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal class TriviaModuleInfoProvider : ITriviaModuleInfoProvider, IModuleCollector
    {
        private readonly ITriviaDataConverter _triviaDataConverter;

        public TriviaModuleInfoProvider(ITriviaDataConverter triviaDataConverter)
        {
            _triviaDataConverter = triviaDataConverter;
        }

        public TriviaModel Model { get; private set; }

        public bool IsActive => Model != null;

        public string SkinName => Model.ModName;

        public string Id => "trivia";

        public ModuleType Type => ModuleType.PlugIn;

        public TriviaMiniGameModel MiniGameModel { get; private set; }

        public bool IsMiniGameActive => MiniGameModel != null;

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var dto = modulesDto.trivia;
            // Model is set only when both dauber and gfx are non-blank; otherwise it keeps any
            // value from an earlier Collect call.
            if (dto != null && !string.IsNullOrWhiteSpace(dto.dauber) && !string.IsNullOrWhiteSpace(dto.gfx))
            {
                Model = _triviaDataConverter.ToTriviaModel(dto);
            }

            // Unlike Model, the mini-game model is replaced on every call, and it becomes null
            // when the DTO or its questions are missing.
            MiniGameModel = dto?.questions != null ? _triviaDataConverter.ToMiniGameModel(dto) : null;

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
