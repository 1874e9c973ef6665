using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.SecretKey.Round
{
    /// <summary>
    /// Card animations for the secret key: the key growing in its daubed cell, and its flight into
    /// the flask cell icon.
    /// </summary>
    internal interface ISecretKeyCardAnimationFactory
    {
        /// <summary>
        /// Асинхронно создает анимацию для выросшего перед падением ключа и ключи в карточках. Необходимо для анимации мини-игры секретного ключа
        /// </summary>
        Task<AbstractIntervalAction> GetSecretKeyDaubedAnimationAsync(ICardCell cell, ICardView cardView, ContainerNode renderNode, CancellationToken cancellationToken);
        
        /// <summary>
        /// Асинхронно создает анимацию полета ключа из карточки в ячейку колбы для открывания
        /// </summary>
        /// <param name="cell">Ячейка откуда выпадает ключ</param>
        /// <param name="cardView">Представление, которое отображает карточку и содержащую ключ</param>
        /// <param name="parentNode">Родительский узел тела для представления откуда происходит анимации</param>
        /// <param name="target">Конечная точка требуемого представления</param>
        /// <param name="cancellationToken">Токен для отмены действий</param>
        Task<AbstractAction> GetFlyingKeyFromCellToIconAsync(
            ICardCell cell,
            ICardView cardView,
            ContainerNode parentNode,
            ContainerNode target,
            CancellationToken cancellationToken);
    }
}
