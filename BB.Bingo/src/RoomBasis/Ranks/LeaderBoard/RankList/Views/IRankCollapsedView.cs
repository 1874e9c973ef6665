/*
 * Collapsed rank list view that can be cleared, filled with a node, play an awaitable win
 * animation for a node, and change its time scale.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views
{
    internal interface IRankCollapsedView : IContentView, IDisposableOwner
    {
        void ClearList();

        void FillCollapsedList(AbstractNode node);

        Task PlayWinUserAnimationAsync(AbstractNode node);

        void SetTimeScale(float timeScale);
    }
}
