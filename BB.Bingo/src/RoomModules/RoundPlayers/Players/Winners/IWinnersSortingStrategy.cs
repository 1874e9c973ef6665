using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Winners
{
    /// <summary>
    /// Ordered list of winners. Add takes the comparer to use for ordering and returns an int.
    /// RemoveFirst returns false when there is nothing to remove.
    /// </summary>
    internal interface IWinnersSortingStrategy
    {
        /// <summary>
        /// Список победителей.
        /// </summary>
        IReadOnlyList<PlayerModel> Winners { get; }

        /// <summary>
        /// Количество победителей.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Возвращает победителя по индексу.
        /// </summary>
        /// <param name="index">Индекс.</param>
        PlayerModel this[int index] { get; }

        /// <summary>
        /// Является-ли игрок победителем.
        /// </summary>
        /// <param name="user">Модель игрока.</param>
        bool IsWinner(PlayerModel user);

        /// <summary>
        /// Добавляет игрока в список победителей.
        /// </summary>
        /// <param name="user">Данные игрока.</param>
        /// <param name="comparer">Компоратор.</param>
        int Add(PlayerModel user, IComparer<PlayerModel> comparer);

        /// <summary>
        /// Удаляет первого игрока из списка.
        /// </summary>
        bool RemoveFirst();

        /// <summary>
        /// Очищает список.
        /// </summary>
        void Clear();
    }
}
