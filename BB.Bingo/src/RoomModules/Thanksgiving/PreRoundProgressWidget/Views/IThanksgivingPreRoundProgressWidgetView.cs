/*
 * Specifies the pre-round progress widget as a content view and disposable owner that raises
 * Clicked and exposes its grand reward and milestones indicator components. The maximize button's
 * enabled and visible states are set separately.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal interface IThanksgivingPreRoundProgressWidgetView : IContentView, IDisposableOwner
    {
        event Action Clicked;

        IThanksgivingProgressWidgetGrandRewardComponent ProgressWidgetGrandRewardComponent { get; }

        IThanksgivingProgressWidgetMilestonesIndicatorComponent MilestonesIndicatorComponent { get; }

        void SetMaximizeButtonEnabled(bool enabled);

        void SetMaximizeButtonVisible(bool visible);
    }
}
