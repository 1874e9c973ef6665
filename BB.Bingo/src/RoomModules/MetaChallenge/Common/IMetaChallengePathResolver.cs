/*
 * Declares path getters for the pre-round Bff and top widgets.
 */
namespace BB.Bingo.RoomModules.MetaChallenge.Common
{
    internal interface IMetaChallengePathResolver
    {
        string GetPreRoundBffWidgetPath();
        string GetPreRoundTopWidgetPath();
    }
}
