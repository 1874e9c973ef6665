/*
 * Creates the two scratch cards views asynchronously: the buy-card tickets indicator badge holder
 * and the pre-round top widget.
 */
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.ScratchCards.PreRoundTopWidget.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ScratchCards.Common
{
    /// <summary>
    /// Unlike the sibling factories, both methods return an IOperationResult rather than an
    /// OperationResult, and the token given to each can cancel the creation.
    /// </summary>
    internal interface IScratchCardsViewFactory
    {
        /// <summary>
        /// Создает View счётчика набора карт
        /// </summary>
        Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardTicketsIndicatorViewAsync(CancellationToken token);

        /// <summary>
        /// Создает View выбора карт(скретч,фойл, ...)
        /// </summary>
        Task<IOperationResult<IScratchCardsPreRoundTopWidgetView>> CreatePreRoundTopWidgetViewAsync(CancellationToken token);
    }
}
