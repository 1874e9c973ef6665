/*
 * Chef class tab that shows either the next class message with points or the last-class-reached
 * message.
 */
using BB.Assets;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal interface IChefClassLeaderBoardTabView : IContentView
    {
        void ShowNextClassMessage(int chefPoints, int userClassId);
        void ShowLastClassReachedMessage(int userClassId);
    }
}
