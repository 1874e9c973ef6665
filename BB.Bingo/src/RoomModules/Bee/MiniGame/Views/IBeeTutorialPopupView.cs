using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
    /// <summary>
    /// The bee mini game's tutorial popup; it closes with its OK button.
    /// </summary>
    internal interface IBeeTutorialPopupView : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
    }
}
