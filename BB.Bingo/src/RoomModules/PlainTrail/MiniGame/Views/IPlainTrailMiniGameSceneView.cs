/*
 * The mini-game scene view extends the shared bingo mini-game view, hosts content views that
 * callers add and remove, exposes the rewards of the win popup, and shows or hides the level
 * asynchronously.
 */
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Features.Views.Components;

using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{

    internal interface IPlainTrailMiniGameSceneView : IBingoMiniGameView
    {
        IRewardsComponent WinPopupRewardsComponent { get; }

        void AddContent(IPlainTrailMiniGameContentView contentView);
        void RemoveContent(IPlainTrailMiniGameContentView contentView);

        Task ShowLevelAsync();
        Task HideLevelAsync();
    }
}
