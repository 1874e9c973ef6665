/*
 * Converts a TriviaDto into either a trivia model or a minigame model, and a
 * ProcessTriviaAnswerResponse into an answer model.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomModules.Trivia.Common.Dtos;
using BB.Bingo.RoomModules.Trivia.Common.Models;

namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal interface ITriviaDataConverter
    {
        TriviaModel ToTriviaModel(TriviaDto dto);

        TriviaMiniGameModel ToMiniGameModel(TriviaDto dto);

        ProcessTriviaAnswerModel ToTriviaAnswerModel(ProcessTriviaAnswerResponse dto);
    }
}
