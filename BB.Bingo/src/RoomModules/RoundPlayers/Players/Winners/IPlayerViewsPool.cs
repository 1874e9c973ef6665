using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
using BB.Bingo.RoomModules.RoundPlayers.Players.Views;
using Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Winners
{
    /// <summary>
    /// Reusable pool of player views. InitPoolAsync comes before any take. A view taken for one
    /// player model should be returned, singly or as a list, for reuse.
    /// </summary>
    internal interface IPlayerViewsPool : IDisposable
    {
        /// <summary>
        /// Инициализирует пул.
        /// </summary>
        Task InitPoolAsync(CancellationToken token);

        /// <summary>
        /// Забирает View игрока из пула.
        /// </summary>
        /// <param name="playerModel">Модель данных Игрока.</param>
        /// <param name="token">Токен отмены.</param>
        Task<OperationResult<IPlayerView>> TakeFromPoolAsync(PlayerModel playerModel, CancellationToken token);

        /// <summary>
        /// Возвращает View игрока в пул.
        /// </summary>
        /// <param name="playerView">Представление игрока.</param>
        void ReturnToPool(IPlayerView playerView);

        /// <summary>
        /// Возвращает View игроков в пул.
        /// </summary>
        /// <param name="playerView">Представление игроков.</param>
        void ReturnToPool(IReadOnlyList<IPlayerView> playerView);
    }
}
