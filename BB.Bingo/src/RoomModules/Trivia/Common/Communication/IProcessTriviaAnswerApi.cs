/*
 * Declares an awaitable call that sends answerId and quesiotnId and returns a
 * ProcessTriviaAnswerResponse.
 */
using BB.Bingo.RoomModules.Trivia.Common.Dtos;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.Common.Communication
{
    internal interface IProcessTriviaAnswerApi
    {
        Task<ProcessTriviaAnswerResponse> ProcessAsync(int answerId, int quesiotnId);
    }
}
