using Monosyne;
using Monosyne.MVC;
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Table
{
    /// <summary>
    /// Paged, scrollable table of players. The table has to be created with CreateTable before
    /// paging or ShowRow, and DestroyTable undoes it. Check CanShowNextPage and CanShowPreviousPage
    /// before moving pages.
    /// </summary>
    internal interface IPlayersTableComponent : IDisposable
    {
        /// <summary>
        /// Событие начала скроллинга.
        /// </summary>
        event Action ScrollStarted;

        /// <summary>
        /// Событие конца скроллинга.
        /// </summary>
        event Action ScrollFinished;

        /// <summary>
        /// Событие изменения размера контента.
        /// </summary>
        event Action<Size> ContentSizeChanged;

        /// <summary>
        /// Событие отпускания клика.
        /// </summary>
        event Action<Vector2D> PointTouchUp;

        /// <summary>
        /// Индексы всех видимых строк.
        /// </summary>
        IReadOnlyList<VisualIndex> VisibleIndexes { get; }

        /// <summary>
        /// Можно ли показать следующую страницу таблицы.
        /// </summary>
        bool CanShowNextPage { get; }

        /// <summary>
        /// Можно ли показать предыдущую страницу таблицы.
        /// </summary>
        bool CanShowPreviousPage { get; }

        /// <summary>
        /// Создает таблицу.
        /// </summary>
        void CreateTable(DataViewBinding dataViewBinding, IDataModel model, int startIndex);

        /// <summary>
        /// Уничтожает таблицу.
        /// </summary>
        void DestroyTable();

        /// <summary>
        /// Показывает первую страницу таблицы.
        /// </summary>
        void ShowFirstPage();

        /// <summary>
        /// Показывает следующую страницу таблицы.
        /// </summary>
        void ShowNextPage();

        /// <summary>
        /// Показывает предыдущую страницу таблицы.
        /// </summary>
        void ShowPreviousPage();

        /// <summary>
        /// Показывает строку.
        /// </summary>
        /// <param name="index">Индекс строки.</param>
        void ShowRow(int index);
    }
}
