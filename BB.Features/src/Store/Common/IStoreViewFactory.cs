/*
 * Creates the store's views asynchronously. The main popup is built from download settings and the
 * info popup from a controller and a loot info model. The balance tile, title, item and tooltip
 * views, a particle control and a boost tooltip are built too. Every method takes a cancellation
 * token and wraps its view in an OperationResult, so callers must check the result before using
 * the view.
 */
using BB.Features.Resources.Remote.Models;
using BB.Features.Store.InfoPopup;
using BB.Features.Store.MainPopup.Views;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.Features.Store.Tabs.Boosts.Views;
using BB.Features.Store.Tabs.PowerUps.Views;
using Core;
using BB.Controllers;
using BB.Assets;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.Common
{
    internal interface IStoreViewFactory
    {
        Task<OperationResult<IStorePopupView>> CreateStorePopupAsync(DownloadSettings downloadSettings, CancellationToken token);
        Task<OperationResult<IStoreInfoPopupView>> CreateInfoPopupAsync(ControllerBase controller, StoreLootInfoModel storeLootInfoModel, CancellationToken token);
        
        Task<OperationResult<IBoostsBalanceTileView>> CreateBoostsBalanceTileAsync(CancellationToken token);
        Task<OperationResult<IPowerUpsBalanceTileView>> CreatePowerUpsBalanceTileAsync(CancellationToken token);
        Task<OperationResult<IPowerUpsBalanceTitleView>> CreatePowerUpsBalanceTitleAsync(CancellationToken token);
        Task<OperationResult<IPowerUpsBalanceItemView>> CreatePowerUpsBalanceItemAsync(CancellationToken token);
        Task<OperationResult<IPowerUpsBalanceTooltipView>> CreatePowerUpsBalanceTooltipAsync(CancellationToken token);
        /// <summary>
        /// Returns a plain UiControl rather than one of the store view interfaces.
        /// </summary>
        Task<OperationResult<UiControl>> CreateParticleItemAsync(CancellationToken token);
        /// <summary>
        /// The only balance view built from a model, here the single boost the tooltip describes;
        /// the others take just a token.
        /// </summary>
        Task<OperationResult<IBoostsBalanceTooltipView>> CreateBoostsTooltipAsync(StoreBoostModel model, CancellationToken token);
    }
}
