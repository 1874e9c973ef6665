/*
 * Declares the hourly chest panel. It raises ChestClicked, shows asynchronously but hides
 * synchronously, switches between timer and chest, and sets timer text from a TimeSpan.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.TiersButton
{
    internal interface IChefHourlyChestPanelComponent
    {
        event Action ChestClicked;

        Task ShowAsync();
        
        void Hide();
        void ShowTimer();
        void ShowChest();

        void SetTimerText(System.TimeSpan time);

        /// <summary>
        /// Returns an IDisposable that the caller owns.
        /// </summary>
        IDisposable BlockEvents();
    }
}
