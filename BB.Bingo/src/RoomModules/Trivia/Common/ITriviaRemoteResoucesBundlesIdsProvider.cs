/*
 * Declares a lookup that returns the bundle id string for a question image id.
 */
namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal interface ITriviaRemoteResoucesBundlesIdsProvider
    {
        string GetQuestionImageBundleId(int id);
    }
}
