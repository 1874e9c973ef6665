using System;
using BB.Assets;
using BB.Features.ScratchCards.Models;

namespace BB.Bingo.RoomModules.ScratchCards.StartMiniGameBadge.Views
{
    /// <summary>
    /// Badge container whose inner state view can be replaced through SetBadgeView. IsActive
    /// toggles whether the badge is active.
    /// </summary>
    public interface IScratchCardsMiniGameContainerView : IContentView, IDisposable
    {
        /// <summary>
        /// Свойство для обозначения активности/неактивности бейджа-представления
        /// </summary>
        bool IsActive { get; set; }
        
        /// <summary>
        /// Представлеие состояния бейджа(текст, видимость, ...)
        /// </summary>
        IScratchCardsStartMiniGameView BadgeView { get; }

        /// <summary>
        /// Устанавливает представление состояния бейджа
        /// </summary>
        void SetBadgeView(IScratchCardsStartMiniGameView badgeView);
    }
}
