/*
 * Disposable view contract for a pre-round tier progress widget: it raises a button-click event,
 * exposes a rewards component, and takes progress values, a tier state and button enabled and
 * visible flags from its caller.
 */
using System;
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views;

internal interface IWomenSoccerPreRoundTierProgressWidgetView : IDisposable
{
    event Action ButtonClicked;
    
    IRewardsComponent RewardsComponent { get; }
    
    void SetProgress(int minValue, int value, int maxValue);
    void SetState(RoomModules.WomenSoccer.Common.Models.WomenSoccerTierState state);
    void SetButtonEnabled(bool enabled);
    void SetButtonVisible(bool visible);
}
