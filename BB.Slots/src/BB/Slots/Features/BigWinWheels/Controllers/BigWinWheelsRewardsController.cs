/*
 * Keeps the big win wheels reward panels in step with the wheels. On start it writes the total win
 * as balance text and loads the city's collection items into a panel. A reset event clears the
 * left item stack, resets the panel to the given prize items and rewrites the balance. A reward
 * event runs an animation through HandleAsyncEvent, passing along the event's callback. That
 * animation uncovers a won item, animates its frame into the left stack and counts the total win
 * up by the prize amount.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Utils;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Models.Collections;
using BB.Features.Rewards;
using BB.Slots.Features.BigWinWheels.Controllers.Events;
using BB.Slots.Features.BigWinWheels.Controllers.Parameters;
using BB.Slots.Features.BigWinWheels.Views;
using BB.Slots.Features.Common;
using BB.Slots.Features.Common.Views;
using BB.Slots.Common.Data;
using BB.MonosyneExt;
using BB.Slots.Features.Common.Ui;

namespace BB.Slots.Features.BigWinWheels.Controllers
{
    internal class BigWinWheelsRewardsController : ControllerWithResultBase
    {
        private readonly BigWinWheelsRewardPanelsControllerParams _parameters;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IFramedCollectionItemViewFactory _framedCollectionItemViewFactory;

        private BigWinWheelsCollectionItemsPanel _collectionItemsPanel;
        private CollectionItemsStack _leftCollectionItemsStack;
        private readonly IReadOnlyList<CollectionItem> _collectionItems;

        public BigWinWheelsRewardsController(BigWinWheelsRewardPanelsControllerParams parameters, GameSession gameSession, ISlotUserSession slotUserSession, IRewardViewFactory rewardViewFactory, IFramedCollectionItemViewFactory framedCollectionItemViewFactory)
        {
            _parameters = parameters;
            _rewardViewFactory = rewardViewFactory;
            _framedCollectionItemViewFactory = framedCollectionItemViewFactory;
            // Items are read once, at construction, from the collection of the session's city.
            _collectionItems = gameSession.Collections[slotUserSession.CityId].Items;
        }

        protected override void OnInitialize()
        {
            _collectionItemsPanel = new BigWinWheelsCollectionItemsPanel(_parameters.CollectionPanel, _rewardViewFactory);
            _leftCollectionItemsStack = new CollectionItemsStack(_parameters.LeftItemsStack);
        }

        protected override void OnStart()
        {
            // A total win of zero leaves the balance field blank instead of showing 0.
            _parameters.View.BalanceText.SetText(_parameters.TotalWin == 0 ? string.Empty : _parameters.TotalWin.ToCommaSeparatedString());
            _collectionItemsPanel.AssignCollection(_collectionItems);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Both event types are consumed here. All other events go to the base handler.
            if (e is BigWinWheelsResetEvent resetEvent)
            {
                ResetPanels(resetEvent.ItemPrizes);
                return true;
            }

            if (e is BigWinWheelRewardEvent rewardEvent)
            {
                // The animation takes its values from the captured rewardEvent, not from the
                // lambda argument.
                HandleAsyncEvent<BigWinWheelsIndexedAsyncEvent>(rewardEvent.Callback, ev => PlayRewardAnimationAsync(rewardEvent.TotalWin, rewardEvent.Prize));
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }

        private void ResetPanels(SectorPrize[] itemPrizes)
        {
            _leftCollectionItemsStack.ClearItems();
            // Each prize passed to a reset must carry an Item, because its Id is read without a
            // check.
            _collectionItemsPanel.ResetItems(itemPrizes.Select(i => i.Item.Id).ToArray());
            _parameters.View.BalanceText.SetText(_parameters.TotalWin == 0 ? string.Empty : _parameters.TotalWin.ToCommaSeparatedString());
        }

        private async Task PlayRewardAnimationAsync(long totalWin, SectorPrize prize)
        {
            // Starts as an already completed task, so a coins-only prize waits only for the total
            // win animation.
            Task isTotalBalanceGrowing = TaskUtils.CompletedTask;

            if (prize.HasItem)
            {
                _collectionItemsPanel.UncoverItems(new[] { prize.Item.Id });

                // The frame is hidden first and then animated into the left stack. Its second
                // argument is true for items not collected before.
                var itemFrame = _framedCollectionItemViewFactory.CreateShared<IBigWinWheelsItemFrameView>(prize.Item.Id, !prize.Item.IsCollected);

                itemFrame.Show(false);
                _parameters.View.AddOwnership(itemFrame);

                isTotalBalanceGrowing = _leftCollectionItemsStack.InsertAndAnimateItemAsync(itemFrame.Content, StopToken);
            }

            // Both animations run at the same time. For example, totalWin 5000 and a prize Amount
            // of 1000 count the total from 5000 to 6000.
            await Task.WhenAll(isTotalBalanceGrowing, _parameters.View.AnimateTotalWinAsync(totalWin, totalWin + prize.Amount)).ConfigureAwait(true);
        }
    }
}
