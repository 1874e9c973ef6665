using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.Views
{
    /// <summary>
    /// Jackpot win screen. It exposes the start node, the destination node and the destination
    /// position for the reward fly animation. OnCharacterShowed fires when the character appears,
    /// and ShowAsync takes the amount as a long.
    /// </summary>
    internal interface IPyramidJackpotWinComponent
    {
        /// <summary>
        /// Событие появления персонажа.
        /// </summary>
        event Action OnCharacterShowed;

        /// <summary>
        /// Объект старта анимации полета вознаграждения.
        /// </summary>
        AbstractNode RewardOrigin { get; }

        /// <summary>
        /// Позиция назначения вознаграждения.
        /// </summary>
        Monosyne.Vector2D RewardDestinationPosition { get; }

        /// <summary>
        /// Объект назначения вознаграждения.
        /// </summary>
        ContainerNode RewardDestination { get; }

        /// <summary>
        /// Анимированно показывает контент.
        /// </summary>
        Task ShowAsync(long amount);

        /// <summary>
        /// Анимированно скрывает контент.
        /// </summary>
        Task HideAsync();
    }
}
