/*
 * Declares a lookup that returns the asset URI string for a question image id.
 */
namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal interface ITriviaUriResolver
    {
        string ResolveQuestionImageAssetUri(int id);
    }
}
