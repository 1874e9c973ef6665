using BB.Assets;
using System;

namespace BB.Bingo.RoomModules.RoundStatus.PreRound.Views
{
    /// <summary>
    /// Представление статуса до комнаты.
    /// </summary>
    internal interface IPreRoundStatusView : IContentView, IDisposable
    {
        /// <summary>
        /// Устанавливает количество игроков в статусе.
        /// </summary>
        /// <param name="playersCount">Кол-во игроков.</param>
        void SetPlayersCount(int playersCount);

        /// <summary>
        /// Устанавливает количество карт в статусе.
        /// </summary>
        /// <param name="cardsCount">Кол-во карт.</param>
        void SetCardsCount(int cardsCount);

        /// <summary>
        /// Очищает данные.
        /// </summary>
        void Clear();
    }
}
