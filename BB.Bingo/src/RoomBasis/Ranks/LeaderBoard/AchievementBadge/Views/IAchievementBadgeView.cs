/*
 * Badge view that shows a badge given by a path and can be reset.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.AchievementBadge.Views
{
    public interface IAchievementBadgeView : IContentView, IDisposableOwner
    {
        void SetBadge(string path);

        void Reset();
    }
}
