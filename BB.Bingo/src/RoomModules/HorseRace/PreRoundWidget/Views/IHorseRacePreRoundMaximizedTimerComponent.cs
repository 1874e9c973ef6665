/*
 * Maximized pre-round timer contract: six rewards components, a main and an extra one each for
 * finish, first place and second place. It has setters for race number, finish text, timer text
 * and preformatted reward amounts. The timer is either static or rotating, with or without
 * additional rewards, and can be hidden.
 */
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views
{
    interface IHorseRacePreRoundMaximizedTimerComponent
    {
        IRewardsComponent FinishRewardsComponent { get; }
        IRewardsComponent FinishExtraRewardsComponent { get; }
        IRewardsComponent FirstPlaceRewardsComponent { get; }
        IRewardsComponent FirstPlaceExtraRewardsComponent { get; }
        IRewardsComponent SecondPlaceRewardsComponent { get; }
        IRewardsComponent SecondPlaceExtraRewardsComponent { get; }
        void SetRaceNumber(int number);
        void SetFinishRaceText(bool raceFinished);
        void SetTimerText(string text);
        void HideTimer();
        /// <summary>
        /// First- and second-place main amounts arrive as already formatted strings.
        /// </summary>
        void SetMainRewardsAmount(string firstPlaceAmount, string secondPlaceAmount);
        void SetFinishMainRewardAmount(string mainRewardAmount);
        void SetTimerStaticMainRewards();
        /// <summary>
        /// The static variant with additional rewards takes only a flag for whether extra rewards
        /// exist.
        /// </summary>
        void SetTimerStaticWithAdditionalRewards(bool hasExtraRewards);
        /// <summary>
        /// The rotating variant instead takes the count of additional rewards for each place.
        /// </summary>
        void StartTimerRotationWithAdditionalRewards(int firstPlaceAdditionalRewardsCount, int secondPlaceAdditionalRewardsCount);
        void StartTimerRotationMainRewards();
        void StopTimerRotation();
    }
}
