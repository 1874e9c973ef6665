using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.PreRound
{
    /// <summary>
    /// Builds a pre-round promo badge from a custom asset name. The result reports failure and the
    /// operation honours the token.
    /// </summary>
    internal interface IPreRoundPromoViewFactory
    {
        /// <summary>
        /// Создает представление Бэйджа промо-события. 
        /// </summary>
        /// <param name="assetName">Кастомное имя ресурса.</param>
        Task<OperationResult<IContentPromoBadgeView>> CreateAsync(string assetName, CancellationToken token);
    }
}
