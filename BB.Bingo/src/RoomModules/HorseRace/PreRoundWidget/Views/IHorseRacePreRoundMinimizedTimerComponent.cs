/*
 * Minimized pre-round timer contract: main and extra rewards components, setters for race number,
 * finish text, timer text and finish reward amount, and timer rotation control.
 */
using BB.Features.Utils;
using BB.Features.Views.Components;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
    interface IHorseRacePreRoundMinimizedTimerComponent
    {
        IRewardsComponent RewardsComponent { get; }
        IRewardsComponent ExtraRewardsComponent { get; }
        void SetRaceNumber(int number);
        void SetFinishRaceText(bool raceFinished);
        void SetTimerText(string text);
        void SetFinishRaceMainRewardAmount(string amount);
        /// <summary>
        /// Both start variants take the race-finished flag.
        /// </summary>
        void StartTimerRotation(bool raceFinished);
        /// <summary>
        /// This variant also takes whether extra rewards exist.
        /// </summary>
        void StartTimerRotationWithAdditionalRewards(bool raceFinished, bool hasExtraRewards);
        void StopTimerRotation();
    }
}
