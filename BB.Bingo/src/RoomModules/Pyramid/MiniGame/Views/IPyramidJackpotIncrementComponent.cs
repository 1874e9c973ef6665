using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.Views
{
    /// <summary>
    /// Jackpot increment display. ReachedJackpot fires when the jackpot is reached. The increment
    /// value comes in as an already formatted string, and the items amount as an array.
    /// </summary>
    internal interface IPyramidJackpotIncrementComponent
    {
        /// <summary>
        /// Событие достижения джекпота.
        /// </summary>
        event Action ReachedJackpot;

        /// <summary>
        /// Устанавливает количество предметов.
        /// </summary>
        /// <param name="itemsAmount">Массив количества предметов.</param>
        void SetItemsAmount(int[] itemsAmount);

        /// <summary>
        /// Устанавливает инкремент джекпота.
        /// </summary>
        /// <param name="value">Значение инкремента.</param>
        void SetJackpotIncrementValue(string value);

        /// <summary>
        /// Анимированно показывает контент.
        /// </summary>
        /// <param name="isPromo">Является ли джекпот промо.</param>
        Task ShowAsync(bool isPromo);
    }
}
