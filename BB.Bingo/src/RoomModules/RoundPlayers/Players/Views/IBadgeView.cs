using BB.Assets;
using System;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Views
{
    /// <summary>
    /// Представление бейджа.
    /// </summary>
    internal interface IBadgeView : IContentView, IDisposable
    {
        /// <summary>
        /// Устанавливает значек.
        /// </summary>
        /// <param name="path">Путь к изображению.</param>
        void SetBadge(string path);

        /// <summary>
        /// Сбрасывает значек.
        /// </summary>
        void Reset();
    }
}
