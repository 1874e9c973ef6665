using BB.Assets;
using BB.Bingo.RoomModules.SecondChance.Common.Models;
using Monosyne;

namespace BB.Bingo.RoomModules.SecondChance.PreRoundBadge.View
{
    /// <summary>
    /// Представление бейджа для раскладки между статусом и блоком 1 в Round Options.
    /// </summary>
    internal interface ISecondChanceBadgeView : IContentView
    {
        /// <summary>
        /// Устанавливает коллекционный предмет.
        /// </summary>
        /// <param name="itemId">Идентификатор коллекционного предмета.</param>
        void SetCollectionItem(int itemId);

        /// <summary>
        /// Устанавливает текст количества карточек, добавленных с помощью второго шанса.
        /// </summary>
        /// <param name="count">Количество добавленных карточек.</param>
        void SetCollectionCardsText(int count);

        /// <summary>
        /// Устанавливает текст количества пазлов, добавленных с помощью второго шанса.
        /// </summary>
        /// <param name="count">Количество добавленных пазлов.</param>
        void SetCollectionPuzzleText(int count);
    }
}
