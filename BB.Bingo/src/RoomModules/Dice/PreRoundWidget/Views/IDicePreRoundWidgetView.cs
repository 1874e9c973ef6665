/*
 * A pre-round dice widget that can be shown or hidden, displays a dice count, an expiration time
 * and a goal id, and reports clicks.
 */
using BB.Assets;
using System;

namespace BB.Bingo.RoomModules.Dice.PreRoundWidget.Views
{
    interface IDicePreRoundWidgetView : IContentView
    {
        event Action Clicked;

        void ShowWidget();
        void HideWidget();

        void SetDiceCount(int points);

        void SetExpiration(DateTime expirationTime);

        void SetGoalId(int goalId);
    }
}
