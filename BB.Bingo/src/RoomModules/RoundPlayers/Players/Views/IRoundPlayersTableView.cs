using BB.Assets;
using BB.Bingo.RoomModules.RoundPlayers.Players.Table;
using Monosyne;
using System;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Views
{
    /// <summary>
    /// Full players table window. CanBeScrolledToRow and RowIsInvisible let the caller decide
    /// whether scrolling to a row is needed.
    /// </summary>
    internal interface IRoundPlayersTableView : IContentView, IDisposable
    {
        /// <summary>
        /// Событие нажатия на кнопку Закрыть.
        /// </summary>
        event Action CloseButtonClicked;

        /// <summary>
        /// Компонент таблицы.
        /// </summary>
        IPlayersTableComponent TableComponent { get; }

        /// <summary>
        /// Показывает представление.
        /// </summary>
        void Show();

        /// <summary>
        /// Скрывает представление.
        /// </summary>
        void Hide();

        /// <summary>
        /// Можно ли прокрутить до конца строки.
        /// </summary>
        bool CanBeScrolledToRow(int rowIndex);

        /// <summary>
        /// Является ли строка невидимой (вне фрейма).
        /// </summary>
        bool RowIsInvisible(int rowIndex);
    }
}
