using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.MatchTwoDaubs.Round
{
    /// <summary>
    /// Announcer shown over the room when two daubs match; it closes itself after its animation.
    /// </summary>
    internal interface IMatchAnnouncerView : IContentViewWithResult<Unit>
    {
    }
}
