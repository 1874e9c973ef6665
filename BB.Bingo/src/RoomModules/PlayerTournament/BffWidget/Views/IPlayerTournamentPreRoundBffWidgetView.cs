/*
 * A pre-round widget showing a rank, an amount to collect and an expiry time; it can be shown or
 * hidden on demand and raises Clicked.
 */
using BB.Assets;

using ContentSystem.Scenes;

using System;

namespace BB.Bingo.RoomModules.PlayerTournament.BffWidget.Views
{
    internal interface IPlayerTournamentPreRoundBffWidgetView : IContentView, IDisposableOwner
    {
        event Action Clicked;

        void SetRank(int rank);
        void SetCollectMore(int amount);
        void SetExpireTime(DateTime expireTime);

        void ShowWidget();
        void HideWidget();
    }
}
