/*
 * Birth date picker popup that returns a DateTime; its chainable setters take a two-int change
 * callback and the year, month and day options with an initial year index.
 */
using System;
using BB.Assets;

namespace BB.Features.AgeGate.View
{
    public interface IAgeGatePopup : IContentViewWithResult<DateTime>
    {
        IAgeGatePopup WithChangedCallback(Action<IAgeGatePopup, int, int> callback);
        IAgeGatePopup WithData(AgeGateComponentData[] years, AgeGateComponentData[] months, AgeGateComponentData[] days, int initialYearIndex);
        void UpdateDays(AgeGateComponentData[] days);
    }
}
