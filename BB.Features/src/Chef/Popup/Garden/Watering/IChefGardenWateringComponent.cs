/*
 * Watering panel view. Clicks on the water button arrive through WaterButtonClicked. Watering is
 * set to available, unavailable or countdown, and SetTimeBeforeWatering supplies the remaining
 * time. The watering multiplier and automatic watering boosts each get a status update plus
 * awaitable start and finish animations. WaterAsync receives whether the multiplier applies.
 */
namespace BB.Features.Chef.Popup.Garden.Watering
{
    using System;
    using System.Threading.Tasks;

    internal interface IChefGardenWateringComponent : IDisposable
    {
        event Action WaterButtonClicked;

        void SetWateringAvailable();

        void SetWateringUnavailable();

        void SetWateringCountDown();

        void SetTimeBeforeWatering(TimeSpan timeSpan);

        void UpdateWateringMultiplierBoostStatus(bool isActive);

        void UpdateAutomaticWateringBoostStatus(bool isActive);

        Task PlayWateringMultiplierBoostStartedAnimationAsync();

        Task PlayWateringMultiplierBoostFinishedAnimationAsync();

        Task PlayAutomaticWateringBoostStartedAnimationAsync();

        Task PlayAutomaticWateringBoostFinishedAnimationAsync();

        Task WaterAsync(bool isWateringMultiplierEnabled);

        void ShowWateringReadyTooltip();

        void PlayAutomaticWateringTapAnimation();

        void SetAutoWateringManualTurningOnAvailable();

        void SetAutoWateringManualTurningOnUnavailable();
    }
}
