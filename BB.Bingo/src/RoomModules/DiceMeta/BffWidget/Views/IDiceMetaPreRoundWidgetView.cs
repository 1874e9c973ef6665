/*
 * A dice meta pre-round widget that can be shown or hidden, displays a dice count and an
 * expiration time, and reports clicks.
 */
using BB.Assets;
using System;

namespace BB.Bingo.RoomModules.DiceMeta.BffWidget.Views
{
    interface IDiceMetaPreRoundWidgetView : IContentView
    {
        event Action Clicked;

        void ShowWidget();
        void HideWidget();

        void SetDiceCount(int points);

        void SetExpiration(DateTime expirationTime);
    }
}
