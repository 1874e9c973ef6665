/*
 * Floating user row that raises Clicked; EnableClick turns clicking on.
 */
using System;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal interface IChefLeaderBoardFloatingUserView
    {
        event Action Clicked;

        void EnableClick();
    }
}
