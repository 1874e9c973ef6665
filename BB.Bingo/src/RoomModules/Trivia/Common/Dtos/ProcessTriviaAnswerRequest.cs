/*
 * Authenticated request body for a trivia answer; the answer id is stored as option_id, and the
 * caller sets sid.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Bingo.RoomModules.Trivia.Common.Dtos
{
    public class ProcessTriviaAnswerRequest : AuthenticatedRequestBase
    {
        public readonly int question_id;

        public readonly int option_id;
        
        public ProcessTriviaAnswerRequest(int questionId, int answerId)
        {
            question_id = questionId;
            option_id = answerId;
        }
    }
}
