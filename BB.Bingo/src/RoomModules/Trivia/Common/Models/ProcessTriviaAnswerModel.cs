/*
 * Immutable client-side outcome of one trivia answer, holding the server's verdict, progress
 * figures, popup texts and the question to ask next.
 */
namespace BB.Bingo.RoomModules.Trivia.Common.Models
{
    internal class ProcessTriviaAnswerModel
    {
        public readonly bool IsCorrect;

        public readonly int Progress;

        public readonly string Description;

        public readonly bool IsTierCompleted;

        public readonly bool IsTriviaFinished;

        public readonly int BigRewardIncrement;
        public readonly string[] InfoPopUpsTexts;
        public readonly TriviaQuestionModel NextQuestion;

        public ProcessTriviaAnswerModel(bool isCorrect, int progress, string description, bool isTierCompleted,
            bool isTriviaFinished, int bigRewardIncrement, string[] infoPopUpsTexts, TriviaQuestionModel nextQuestion)
        {
            IsCorrect = isCorrect;
            Progress = progress;
            Description = description;
            IsTierCompleted = isTierCompleted;
            IsTriviaFinished = isTriviaFinished;
            BigRewardIncrement = bigRewardIncrement;
            InfoPopUpsTexts = infoPopUpsTexts;
            NextQuestion = nextQuestion;
        }

        /// <summary>
        /// Derived from NextQuestion alone; the other flags, including IsTriviaFinished, are not
        /// consulted.
        /// </summary>
        public bool IsNextQuestionAvailable => NextQuestion != null;
    }
}
