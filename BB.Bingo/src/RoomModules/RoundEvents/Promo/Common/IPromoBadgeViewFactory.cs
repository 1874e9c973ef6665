using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Common
{
    /// <summary>
    /// Creates promo badge views for the room and for the pre-rack, each from a custom asset name.
    /// Both are cancellable and report errors in the result.
    /// </summary>
    internal interface IPromoBadgeViewFactory
    {
        /// <summary>
        /// Создает представление Бэйджа в комнате.
        /// </summary>
        /// <param name="assetName">Кастомное имя ресурса.</param>
        Task<OperationResult<IContentPromoBadgeView>> CreateRoundPromoBadgeViewAsync(string assetName, CancellationToken token);
        
        /// <summary>
        /// Создает представление Бэйджа в Pre-Rack(до комнаты).
        /// </summary>
        /// <param name="assetName">Кастомное имя ресурса.</param>
        Task<OperationResult<IContentPromoBadgeView>> CreatePreRoundPromoBadgeViewAsync(string assetName, CancellationToken token);
    }
}
