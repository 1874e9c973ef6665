using BB.Bingo.RoomModules.Pyramid.MiniGame.Views;
using Monosyne.Actions;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.Views
{
    /// <summary>
    /// Character animation states for the pyramid. The async setters complete when their animation
    /// does. SetStateIntroLooped switches instantly, and GetStateWin hands back an action for the
    /// caller to run.
    /// </summary>
    public interface IPyramidCharacterComponent
    {
        /// <summary>
        /// Событие завершения интро персонажа.
        /// </summary>
        event Action CharacterIntroCompleted;

        /// <summary>
        /// Анимированно переводит в состояние достижения этажа.
        /// </summary>
        /// <param name="floorIndex">Индекс этажа.</param>
        Task SetStateFloorIntroAsync(int floorIndex);

        /// <summary>
        /// Анимированно переводит в состояние продвижения на этаж.
        /// </summary>
        /// <param name="floorIndex">Индекс этажа.</param>
        Task SetStateFloorAdvanceAsync(int floorIndex);

        /// <summary>
        /// Анимированно переводит в состояние начала интро.
        /// </summary>
        Task SetStateIntroStartAsync();

        /// <summary>
        /// Мгновенно переводит в состояние зацикленного интро.
        /// </summary>
        void SetStateIntroLooped();

        /// <summary>
        /// Анимированно переводит в состояние окончания интро.
        /// </summary>
        Task SetStateIntroCompletedAsync();

        /// <summary>
        /// Возвращает действие анимации победы.
        /// </summary>
        AbstractAction GetStateWin();
    }
}
