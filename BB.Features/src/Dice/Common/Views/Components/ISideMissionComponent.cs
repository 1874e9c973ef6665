/*
 * Declares one side mission panel. It has a rewards component, a start placeholder for flying
 * items, progress text, a mutable mission id and active flag, and awaitable show and appear calls.
 * Interval actions cover hiding and changing progress; plain actions cover indicating progress and
 * completing the mission.
 */
using System.Threading.Tasks;
using BB.Features.Views.Components;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views.Components
{
    internal interface ISideMissionComponent
    {
        IRewardsComponent RewardsComponent { get; }
        ContainerNode StartFlyPlaceholder { get; }
        AbstractTextRendererNode ProgressBarText { get; }
        int MissionId { get; set; }
        bool IsActive { get; set; }

        Task ShowAsync();
        Task AppearAsync();

        AbstractIntervalAction GetHideAction();
        /// <summary>
        /// The value is a float and the duration is in milliseconds. The result is an interval
        /// action that the caller runs.
        /// </summary>
        AbstractIntervalAction GetChangeProgressAction(float value, int durationMs);
        AbstractAction GetIndicateProgressAction();
        AbstractAction GetCompleteAction();

        void Hide();
        /// <summary>
        /// The bounds are integers, while the current value is a float.
        /// </summary>
        void SetMissionProgress(int minValue, int maxValue, float value);
        void SetMissionHeader(string header);
        void Reset();
        void HideRewards();
    }
}
