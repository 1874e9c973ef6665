/*
 * Unlock popup contract with async show, reward reveal and hide, and text setters for the timer
 * and the main reward amount. It also has a rewards component and a ShowTitleRequired event.
 */
using BB.Assets;
using BB.Features.Views.Components;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    interface IHorseRaceMinigameUnlockPopupView: IContentView
    {
        event Action ShowTitleRequired;
        IRewardsComponent RewardsComponent { get; }
        Task ShowAsync();
        Task ShowRewardsAsync();
        Task HideAsync();
        void SetTimerText(string text);
        void SetMainRewardAmount(string amount);
    }
}
