using BB.Assets;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Views
{
    /// <summary>
    /// Board list of players and winners. ShiftWinnerViewAsync animates a winner in and returns a
    /// player view when done. ExpandButtonClicked asks for the full list to open.
    /// </summary>
    internal interface IRoundPlayersBoardView : IContentView, IDisposable
    {
        /// <summary>
        /// Событие нажатия на кнопку раскрытия списка.
        /// </summary>
        event Action ExpandButtonClicked;

        /// <summary>
        /// Добавляет представление игрока.
        /// </summary>
        /// <param name="playerView">Представление игрока.</param>
        /// <param name="position">Позиция (индекс).</param>
        void AddPlayerView(IPlayerView playerView, int position);

        /// <summary>
        /// Очищает игроков.
        /// </summary>
        void ClearPlayers();

        /// <summary>
        /// Запускает анимацию победителя.
        /// </summary>
        /// <param name="winner">Представление победителя.</param>
        Task<IPlayerView> ShiftWinnerViewAsync(IPlayerView winner, CancellationToken token);

        /// <summary>
        /// Возвращает представления игроков победителей.
        /// </summary>
        IReadOnlyList<IPlayerView> GetWinnerViews();

        /// <summary>
        /// Очищает список победителей.
        /// </summary>
        void ClearWinners();

        /// <summary>
        /// Анимированно показывает список.
        /// </summary>
        void Show();

        /// <summary>
        /// Анимированно скрывает список.
        /// </summary>
        void Hide();
    }
}
