/*
 * The compact pre-round widget exposes its grand reward and its milestones indicator, raises
 * ButtonClicked, and lets callers set whether the maximize button is enabled and whether it is
 * visible as two separate settings.
 */
using BB.Assets;

using ContentSystem.Scenes;

using System;

namespace BB.Bingo.RoomModules.PlainTrail.PreRoundWidget.Views
{
    internal interface IPlainTrailPreRoundWidgetView : IContentView, IDisposableOwner
    {
        event Action ButtonClicked;
        IPlainTrailPreRoundWidgetGrandRewardComponent GrandRewardComponent { get; }
        IPlainTrailPreRoundWidgetMilestonesIndicatorComponent MilestonesIndicatorComponent { get; }

        void SetMaximizeButtonEnabled(bool enabled);
        void SetMaximizeButtonVisible(bool visible);
    }
}
