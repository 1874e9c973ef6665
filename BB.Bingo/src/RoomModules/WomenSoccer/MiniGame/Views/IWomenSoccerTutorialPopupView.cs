using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    /// <summary>
    /// The mini-game's tutorial popup, closed by its set button or by the auto-close timeout.
    /// </summary>
    internal interface IWomenSoccerTutorialPopupView : IContentViewWithResult<Unit>
    {
    }
}
