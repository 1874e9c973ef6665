/*
 * Builds and runs the scratch-card loot table panel for one theme and card. OnStart asks the views
 * factory for the panel, fills it through ConfigureViewAsync, adds it to Canvas, and then either
 * opens it with animation or shows it in its final state. Configuration sorts the paytable rows by
 * tile type: it uses the first all-item row and the smallest all-gem row, and it builds one reward
 * container per all-super and per all-ordinal row through SetupContainerViewForLootTableAsync. A
 * close click only bubbles a request upward; the controller closes and completes when a
 * ScratchCardsCloseLootTableEvent reaches HandleEvent. OnStop detaches the panel only if it was
 * added to the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Composition.Infra;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.ScratchCards.Events;
using BB.Features.ScratchCards.Infrastructure;
using BB.Features.ScratchCards.Models;
using BB.Features.ScratchCards.Views;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using JetBrains.Annotations;
using Monosyne.Components;

namespace BB.Features.ScratchCards.Controllers
{
    internal class ScratchCardsLootTableController : ControllerWithResultBase
    {
        /// <summary>
        /// Input for one loot table: the theme used for every factory call, whether opening and
        /// closing are animated, the card index passed to the progress symbol, big-win marking and
        /// reward lists, and the paytable rows to display.
        /// </summary>
        public class Parameters
        {
            [PublicAPI]
            public readonly int ThemeId;
            [PublicAPI]
            public readonly bool Animate;
            [PublicAPI]
            public readonly int GameIndex;
            [PublicAPI]
            public readonly IReadOnlyList<ScratchCardsLootTableItemModel> PaytableItems;

            public Parameters(int themeId, bool animate, int gameIndex, IReadOnlyList<ScratchCardsLootTableItemModel> paytableItems)
            {
                ThemeId = themeId;
                Animate = animate;
                GameIndex = gameIndex;
                PaytableItems = paytableItems;
            }
        }

        /// <summary>
        /// Entity count that marks a super row as the big win; ConfigureSuperLootAsync marks only
        /// the first super row with exactly this many entities.
        /// </summary>
        private const int EntitiesForSuperWin = 3;

        private IScratchCardsLootTableView _view;
        /// <summary>
        /// Set only after the view is configured and added to Canvas; HandleEvent and OnStop check
        /// it so they never touch a view that is not in the scene.
        /// </summary>
        private bool _isViewInScene;

        private readonly Parameters _parameters;
        private readonly IScratchCardsViewsFactory _viewsFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        public ScratchCardsLootTableController(Parameters parameters, IScratchCardsViewsFactory viewsFactory, 
            IRewardViewFactory rewardViewFactory, IRewardDescriptionTextCreator rewardDescriptionTextCreator)
        {
            _parameters = parameters;
            _viewsFactory = viewsFactory;
            _rewardViewFactory = rewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            
        }

        protected override async void OnStart()
        {
            // StopToken is passed so that a stop during loading ends as a cancelled operation,
            // which this method turns into Cancel() instead of continuing.
            var createViewOperation = await _viewsFactory.CreateLootTableAsync(_parameters.ThemeId, StopToken);

            if (createViewOperation.IsCancelled)
            {
                Cancel();

                return;
            }

            _view = createViewOperation.Result;

            var configureViewOperation = await ConfigureViewAsync();

            if (configureViewOperation.IsCancelled)
            {
                Cancel();

                return;
            }
            
            // The view enters the scene only after every section has been set up.
            Canvas.AddChild(_view);
            _isViewInScene = true;

            // Animate chooses between playing the open animation and showing the final state at
            // once; the sub-game controller passes false.
            if (_parameters.Animate)
            {
                _view.Open();
            }
            else
            {
                _view.Static();
            }

            // The close button is wired last, so a click can only arrive after the view is in the
            // scene and shown.
            _view.CloseClicked += OnViewCloseClicked;
        }

        protected override bool HandleEvent(IEvent e)
        {
            // The close event is consumed only while the view is in the scene; before that, it
            // falls through to the base handler.
            if (e is ScratchCardsCloseLootTableEvent && _isViewInScene)
            {
                CloseLootTable();

                return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStop()
        {
            if (_isViewInScene)
            {
                _view.CloseClicked -= OnViewCloseClicked;
                Canvas.RemoveChild(_view, ComponentRemoveMode.DestroyGameObject);
            }
        }

        protected override void OnDispose()
        {

        }

        /// <summary>
        /// Clicking close does not close the panel here; it bubbles a request upward, and the
        /// actual close runs only when a ScratchCardsCloseLootTableEvent reaches HandleEvent.
        /// </summary>
        private void OnViewCloseClicked()
        {
            DispatchBubblingEvent(ScratchCardsLootTableCloseRequestedEvent.Instance);
        }

        /// <summary>
        /// This is async void so HandleEvent can return true at once. With Animate, the controller
        /// completes only after the close animation finishes; otherwise it completes immediately.
        /// The view itself is removed later in OnStop.
        /// </summary>
        private async void CloseLootTable()
        {
            if (_parameters.Animate)
            {
                await _view.CloseAsync();
            }

            Complete(Monosyne.Unit.Nothing);
        }

        /// <summary>
        /// Fills the view in a fixed order: progress symbol, item loot, progress loot, then super
        /// and ordinary loot, where the last two await factory work. The first cancellation stops
        /// the chain and is reported back to OnStart.
        /// </summary>
        private async Task<IOperationResult> ConfigureViewAsync()
        {
            _view.SetUpProgressSymbol(_parameters.GameIndex);
            
            ConfigureItemsLoot(_parameters.PaytableItems);
            ConfigureProgressLoot(_parameters.PaytableItems);
            
            var superLootOperation = await ConfigureSuperLootAsync(_parameters.GameIndex, _parameters.PaytableItems, StopToken);

            if (superLootOperation.IsCancelled)
            {
                return OperationResult.Cancelled;
            }

            var ordinaryLootOperation = await ConfigureOrdinaryLootAsync(_parameters.GameIndex, _parameters.PaytableItems, StopToken);
            
            if (ordinaryLootOperation.IsCancelled)
            {
                return OperationResult.Cancelled;
            }

            return OperationResult.Completed;
        }

        private void ConfigureItemsLoot(IReadOnlyList<ScratchCardsLootTableItemModel> paytableItems)
        {
            // Takes the first row whose every entity is an item tile. If there is none, or the
            // reward view factory cannot render its current reward, the item section is left
            // untouched.
            var item = paytableItems.FirstOrDefault(w => w.Payout.Entities.All(a => a.Type == ScratchCardsTileType.Item));

            if (item == null || !_rewardViewFactory.IsSupported(item.Payout.CurrentReward))
            {
                return;
            }
            
            var reward = item.Payout.CurrentReward;
            var view = _rewardViewFactory.Create(reward);

            _view.SetUpItemsLoot(view);
        }

        private void ConfigureProgressLoot(IReadOnlyList<ScratchCardsLootTableItemModel> paytableItems)
        {
            // Among rows made only of gem tiles, the one with the fewest entities is used; for
            // example, gem rows of 3 and 2 entities pick the 2-entity row. A missing old reward is
            // shown as 0.
            var progressiveLoot = paytableItems.Where(w => 
                    w.Payout.Entities.All(a => a.Type == ScratchCardsTileType.Gem)).OrderBy(g => g.Payout.Entities.Count)
                .FirstOrDefault();

            if (progressiveLoot != null)
            {
                _view.SetUpProgressLoot(progressiveLoot.Payout.CurrentReward.Amount, progressiveLoot.Payout.OldReward?.Amount ?? 0);
            }
        }

        private async Task<IOperationResult> ConfigureSuperLootAsync(int cardIndex, IReadOnlyList<ScratchCardsLootTableItemModel> paytableItems, CancellationToken token)
        {
            // ToList fixes one order for both container creation and the later IndexOf lookup, so
            // a row's index equals its container's index.
            var superItems = paytableItems
                .Where(w => w.Payout.Entities.All(a => a.Type == ScratchCardsTileType.Super))
                .ToList();
            
            var containersOperation = await SetupContainerViewForLootTableAsync(cardIndex, superItems, token);
            
            if (containersOperation.IsCancelled)
            {
                return OperationResult.Cancelled;
            }
            
            // Only the first super row with exactly three entities gets the big-win mark; for
            // example, super rows with 2, 3 and 3 entities mark the container at index 1.
            var superBigWinModel = superItems.FirstOrDefault(f => f.Payout.Entities.Count == EntitiesForSuperWin);
            
            if (superBigWinModel != null)
            {
                var index = superItems.IndexOf(superBigWinModel);
                containersOperation.Result[index].SetBigWin(cardIndex);
            }

            _view.SetUpSuperLoot(containersOperation.Result);

            return OperationResult.Completed;
        }
        
        private async Task<IOperationResult> ConfigureOrdinaryLootAsync(int cardNumber, IReadOnlyList<ScratchCardsLootTableItemModel> models, CancellationToken token)
        {
            // Ordinary rows get the same container setup as super rows, but no big-win marking.
            var ordinal = models.Where(w => w.Payout.Entities.All(a => a.Type == ScratchCardsTileType.Ordinal)).ToList();

            var containersOperation = await SetupContainerViewForLootTableAsync(cardNumber, ordinal, token);
            
            if (containersOperation.IsCancelled)
            {
                return OperationResult.Cancelled;
            }

            _view.SetUpOrdinaryLoot(containersOperation.Result);

            return OperationResult.Completed;
        }

        private async Task<OperationResult<IScratchCardsLootTableRewardContainerView[]>> SetupContainerViewForLootTableAsync(int cardNumber, IReadOnlyList<ScratchCardsLootTableItemModel> models,
            CancellationToken token)
        {
            // One container-creation task is made per model, all for the same theme; they are
            // handed together to CreateAllOrDisposeAsync, and a cancelled result from it is
            // returned unchanged to the caller.
            var createContainersTasks = models.Select(m => _viewsFactory.CreateRewardContainerAsync(_parameters.ThemeId, token)).WrapTasksWithFunc();

            var containersOperation = await TransactionsFacade.CreateAllOrDisposeAsync(token, createContainersTasks);

            if (containersOperation.IsCancelled)
            {
                return containersOperation;
            }

            var rewardsContainers = containersOperation.Result;

            // Containers are paired with models by index, so container i belongs to models[i].
            // Reward lists are created one at a time, each awaited before the next.
            for (var i = 0; i < models.Count; i++)
            {
                var container = rewardsContainers[i];
                var model = models[i];
                
                var createRewardViewOperation = await _viewsFactory.CreateRewardsListAsync(_parameters.ThemeId, model.Payout.Entities, cardNumber, true, model.Payout.CurrentReward, token);
                
                // If a reward list is cancelled, every container created above is disposed, and a
                // new result object is returned in place of the containers.
                if (createRewardViewOperation.IsCancelled)
                {
                    rewardsContainers.ForEach(c => c.DisposeIfNotNull());
                    
                    return new OperationResult<IScratchCardsLootTableRewardContainerView[]>();
                }
                
                container.SetRewardViews(createRewardViewOperation.Result);
                
                var oldReward = model.Payout.OldReward;
                var currentReward = model.Payout.CurrentReward;
                
                var contentView = _rewardViewFactory.Create(currentReward);

                // With an active promo, the container shows both the current and the old reward
                // description; otherwise it shows only the current one.
                if (model.Payout.IsPromoActive)
                {
                    container.SetRewardPromoContent(contentView, CreateRewardDescription(currentReward), CreateRewardDescription(oldReward));
                }
                else
                {
                    container.SetRewardContent(contentView, CreateRewardDescription(currentReward));
                }
            }

            return containersOperation;
        }
        
        /// <summary>
        /// Builds description options from the reward. ExpirationTime uses SecondsPurchased when
        /// Options exist and it is above 0, and otherwise falls back to Amount. For example,
        /// SecondsPurchased 3600 gives 3600, while null Options with Amount 5 gives 5.
        /// </summary>
        private string CreateRewardDescription(RewardModel reward)
        {
            return _rewardDescriptionTextCreator.Create(reward.Type, new Options
                                                                     {
                                                                         Id = reward.ItemId,
                                                                         Amount = reward.Amount,
                                                                         ExpirationTime = reward.Options != null && reward.Options.SecondsPurchased > 0 ? 
                                                                             reward.Options.SecondsPurchased : 
                                                                             reward.Amount
                                                                     });
        }
    }
}
