/*
 * Declares the table of owned boosts on the balance tile. It takes a BoostsBalanceTableModel,
 * plays enroll and expire animations toward a new model, updates the time shown for a boost, and
 * reports item clicks with the item's node.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.Tabs.Boosts.Models;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Tabs.Boosts.Views
{
    internal interface IBoostsBalanceTileTableComponent
    {
        event Action<StoreBoostModel, ContainerNode> BoostBalanceItemClicked;
        void SetBoostItemsTableModel(BoostsBalanceTableModel model);
        /// <summary>
        /// movingBoostModel names the boost the animation concerns.
        /// </summary>
        Task PlayEnrollAnimationAsync(BoostsBalanceTableModel newBalanceItemsTableModel,
            StoreBoostModel movingBoostModel, CancellationToken token);
        Task PlayExpireAnimationAsync(BoostsBalanceTableModel newBalanceItemsTableModel,
            StoreBoostModel movingBoostModel, CancellationToken token);
        void UpdateTime(StoreBoostModel storeBoostModel, TimeSpan timeSpan);
    }
}
