using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    /// <summary>
    /// The mini-game's summary popup, closed by its continue button.
    /// </summary>
    internal interface IStoryTrailMiniGameSummaryPopupView : IContentViewWithResult<Unit>
    {
    }
}
