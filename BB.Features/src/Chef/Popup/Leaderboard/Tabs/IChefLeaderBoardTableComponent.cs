/*
 * Leaderboard table fed with user view models, the current user and the previous rank. It centers
 * on or scrolls to a place, animates moving between places and blinks. It also exposes a floating
 * user view and swipe events.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Common.LeaderBoard;
using Monosyne.Input;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal interface IChefLeaderBoardTableComponent : IDisposable
    {
        event Action<SwipeDirection> Swiped;
        IChefLeaderBoardFloatingUserView FloatingView { get; }

        void SetData(LeaderBoardUserViewModel[] usersList, LeaderBoardUserViewModel currentUser, int previousChefRank);

        void CancelScrolling();
        
        void CenterOnPlace(int place);
        
        void ScrollToPlace(int place);
        void PrepareForPlayChangePlaceAnimation(int fromPlace, int toPlace);
        Task PlayChangePlaceAnimationAsync(ChefLeaderBoardTableComponentConfig config, CancellationToken token);
        Task BlinkAsync();
    }
}
