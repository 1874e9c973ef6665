using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame
{
    /// <summary>
    /// Builds a mini-game promo badge. A null or empty assetName means the activator module's asset
    /// is used. Failures come back in the OperationResult.
    /// </summary>
    internal interface IMiniGamePromoViewFactory
    {
        /// <summary>
        /// Создает представление Бэйджа промо-события. 
        /// </summary>
        /// <param name="assetName">Кастомное имя ресурса. Если null или Empty - берется ресурс модуля-активатора.</param>
        Task<OperationResult<IContentPromoBadgeView>> CreateAsync(string assetName, CancellationToken token);
    }
}
