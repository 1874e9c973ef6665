using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.CollectionPass.InventoryWidget.Views;
using BB.Features.CollectionPass.UseAnimation.Views;
using BB.Features.CollectionPass.WinningPopup.Popup;
using Core;

namespace BB.Features.CollectionPass.Common
{
    public interface ICollectionPassViewFactory
    {
        /// <summary>
        /// Creates Pass widget view asynchronous.
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/> to abort the creation</param>
        /// <returns>Results wrapped in <see cref="Task"/></returns>
        Task<OperationResult<ICollectionPassInventoryWidgetView>>
            CreatePassInventoryWidgetViewAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Creates Use Pass animation view asynchronous.
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/> to abort the creation</param>
        /// <returns>Results wrapped in <see cref="Task"/></returns>
        Task<OperationResult<ICollectionPassUseAnimationView>> CreateCollectionPassUseAnimationViewAsync(
            CancellationToken cancellationToken);

        /// <summary>
        /// Creates views for inventory tooltip asynchronous.
        /// </summary>
        /// <param name="cancellationToken"><see cref="CancellationToken"/> to abort the creation</param>
        /// <returns>Results wrapped in <see cref="Task"/></returns>
        Task<OperationResult<ICollectionPassInventoryTooltipItemView[]>> CreateInventoryTooltipItemViewsAsync(
            IReadOnlyList<CollectionPassItem> passItems,
            CancellationToken cancellationToken);

        /// <summary>
        /// Creates winning popup view asynchronous.
        /// </summary>
        /// <param name="parameters">Parameters used to initiate popup.</param>
        /// <param name="cancellationToken">Token indicating cancellation of operation.</param>
        /// <returns>Results wrapped in <see cref="Task"/></returns>
        Task<OperationResult<ICollectionPassWinningPopup>> CreateWinningPopupAsync(
            CollectionPassWinningPopupParameters parameters,
            IViewContext viewContext,
            CancellationToken cancellationToken);
    }
}
