/*
 * Declares registration of a bundle by question image id.
 */
namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal interface ITriviaRemoteResoucesBundlesContainer
    {
        void RegisterByQuestionImageId(int id);
    }
}
