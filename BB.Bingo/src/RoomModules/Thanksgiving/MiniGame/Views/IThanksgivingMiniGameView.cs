/*
 * Mini game screen built on the common bingo mini game view with a Unit result: it exposes the
 * complete popup, adds or removes level content, and hides or shows the level.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingMiniGameView : IBingoMiniGameView, IContentViewWithResult<Unit>
    {
        IThanksgivingMiniGameCompletePopupComponent CompletePopupComponent { get; }

        void AddContent(IThanksgivingMiniGameContentView contentView);
        void RemoveContent(IThanksgivingMiniGameContentView contentView);
        Task HideLevelAsync();
        Task ShowLevelAsync();
    }
}
