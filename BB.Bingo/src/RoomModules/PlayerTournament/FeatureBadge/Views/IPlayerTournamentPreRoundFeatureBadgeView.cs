/*
 * The pre-round tournament badge is locked or unlocked with its max points given as text; it is
 * set to a mode, shown or hidden, and raises Clicked.
 */
using BB.Assets;

using ContentSystem.Scenes;

using System;

namespace BB.Bingo.RoomModules.PlayerTournament.FeatureBadge.Views
{
    internal interface IPlayerTournamentPreRoundFeatureBadgeView : IContentView, IDisposableOwner
    {
        event Action Clicked;

        void SetLocked();
        void SetUnlockedWithPoints(string maxPoints);
        void SetMode(int mode);
        void Show();
        void Hide();
    }
}
