/*
 * Extends the dashboard with a laps placeholder, float bounds for the progress bar, setters for
 * laps, mission progress and the header, and a mission change call. Interval actions cover
 * changing progress, changing the lap, blinking, filling and the end explosion.
 */
using BB.Features.Dice.Common.Views.Components;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Multiboard.Views.Components
{
    internal interface IMultiboardDashboardComponent : IDashboardComponent
    {
        ContainerNode LapsPlaceholder { get; }

        float ProgressBarMaxValue { get; }
        float ProgressBarMinValue { get; }

        /// <summary>
        /// The value is a float, like the bar bounds above, and the duration is in milliseconds.
        /// </summary>
        AbstractIntervalAction GetChangeProgressAction(float value, int durationMs);

        AbstractIntervalAction GetChangeLapAction();
        AbstractIntervalAction GetChangeProgressBlinkAction();
        AbstractIntervalAction GetFillProgressAction();
        AbstractIntervalAction GetEndExplosionAction();

        void SetLapsProgress(int currentLap, int totalLaps);

        void SetMissionProgress(int currentValue, int minValue, int maxValue);

        void SetHeader(int lapsCount);

        void ChangeMission();
    }
}
