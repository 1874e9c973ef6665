using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
using BB.Bingo.RoomModules.RoundPlayers.Players.Views;
using Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Table
{
    /// <summary>
    /// Cache of player views. InitCacheAsync has to run first. GetAsync loads and caches a view on
    /// a miss, TryGet never loads, and ClearWinners drops only the winners.
    /// </summary>
    internal interface IPlayersTableViewProvider : IDisposable
    {
        /// <summary>
        /// Инициализирует кэш.
        /// </summary>
        Task InitCacheAsync(CancellationToken token);

        /// <summary>
        /// Проверяет наличие игрока в кэше.
        /// </summary>
        /// <param name="player">Модель игрока.</param>
        bool Contains(PlayerModel player);

        /// <summary>
        /// Пытается получить View игрока из кэша.
        /// </summary>
        /// <param name="player">Модель игрока.</param>
        /// <param name="view">View игрока, если игрок содержится в кеше.</param>
        bool TryGet(PlayerModel player, out IPlayerView view);

        /// <summary>
        /// Возвращает View игрока либо загружает его и кэширует, если требуется.
        /// </summary>
        /// <param name="player">Модель игрока.</param>
        Task<OperationResult<IPlayerView>> GetAsync(PlayerModel player);

        /// <summary>
        /// Очищает список победителей.
        /// </summary>
        void ClearWinners();
    }
}
