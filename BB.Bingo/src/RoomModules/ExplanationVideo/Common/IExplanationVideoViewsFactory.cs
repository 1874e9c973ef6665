/*
 * Creates the explanation video popup, an info page typed from the purchase bundle info pages
 * namespace, and the tooltip. Each is created asynchronously with a cancellation token and
 * returned inside an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages;
using BB.Bingo.RoomModules.ExplanationVideo.Tooltip;
using BB.Bingo.RoomModules.ExplanationVideo.VideoPopup;
using Core;

namespace BB.Bingo.RoomModules.ExplanationVideo.Common
{
    internal interface IExplanationVideoViewsFactory
    {
        Task<OperationResult<IExplanationVideoPopupView>> CreatePopupAsync(CancellationToken token);
        Task<OperationResult<IExplanationVideoInfoPage>> CreateInfoPageAsync(CancellationToken token);
        Task<OperationResult<IExplanationVideoTooltipView>> CreateTooltipAsync(CancellationToken token);
    }
}
