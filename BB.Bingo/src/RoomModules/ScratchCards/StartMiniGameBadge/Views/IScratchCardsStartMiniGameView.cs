using System;
using BB.Assets;
using BB.Features.ScratchCards.Models;

namespace BB.Bingo.RoomModules.ScratchCards.StartMiniGameBadge.Views
{
    /// <summary>
    /// Start mini-game badge state, showing progress and the available card type, and raising
    /// Clicked on a click.
    /// </summary>
    public interface IScratchCardsStartMiniGameView : IContentView, IDisposable
    {
        /// <summary>
        /// Событие клика по представлению
        /// </summary>
        event Action Clicked;
        
        /// <summary>
        /// Устанавливает значение прогресса
        /// </summary>
        void SetProgress(ScratchCardsProgressModel progress);
        
        /// <summary>
        /// Устанавливает доступую модель скретч карт
        /// </summary>
        void SetAvailableCard(ScratchCardsCardType cardType);
    }
}
