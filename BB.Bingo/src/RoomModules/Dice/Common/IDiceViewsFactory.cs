/*
 * Creates dice views asynchronously, each wrapped in an IOperationResult: the pre-round widget,
 * the buy-cards indicator badge holder, the flying dice and the pre-round top widget.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Bingo.RoomModules.Dice.Common.Models;
using BB.Bingo.RoomModules.Dice.PreRoundTopWidget.Views;
using BB.Bingo.RoomModules.Dice.PreRoundWidget.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.Dice.RoundSummary.Views;

namespace BB.Bingo.RoomModules.Dice.Common
{
    interface IDiceViewsFactory
    {
        /// <summary>
        /// Only the widget is built from model data, a DiceInfoModel.
        /// </summary>
        Task<IOperationResult<IDicePreRoundWidgetView>> CreateWidgetViewAsync(DiceInfoModel diceInfoModel, CancellationToken token);
        Task<IOperationResult<IBuyCardIndicatorBadgeHolderView>> CreateBuyCardIndicatorViewAsync(CancellationToken token);
        /// <summary>
        /// isBoostActive is the only input, so the factory itself decides which flying view variant
        /// to build.
        /// </summary>
        Task<IOperationResult<IDiceFlyingView>> CreateDiceFlyingViewAsync(bool isBoostActive, CancellationToken token);
        Task<IOperationResult<IDicePreRoundTopWidgetView>> CreatePreRoundTopWidgetViewAsync(CancellationToken token);
    }
}
