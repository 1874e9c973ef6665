/*
 * Keeps the chef popup's data current by asking the server for fresh data when rewards are
 * claimed, when another part of the popup requests it, and when a countdown to the next scheduled
 * update ends. Claim events from IChefEventProducer and the update request from
 * ChefEventAggregator go straight to UpdateAsync, while the countdown path first waits on the
 * cooking flow manager. Each ChefDataUpdated or GardenStatusUpdated notification restarts or
 * pauses the countdown, using the time from the update time provider. Each refresh shows a spinner
 * overlay while the request runs. If the server reports maintenance or closure, the refresh
 * dispatches a bubbling event.
 */
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.External;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal class ChefDataUpdateController : ControllerBase
    {
        private readonly IChefDataUpdateService _chefDataUpdateService;
        private readonly IChefEventProducer _chefEventProducer;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefCookingFlowManager _cookingFlowManager;
        private readonly IChefUpdateTimeProvider _chefUpdateTimeProvider;
        private readonly ChefSession _chefSession;

        /// <summary>
        /// Created in OnInitialize, so it exists before OnStart subscribes to its Stopped event,
        /// and disposed in OnDispose.
        /// </summary>
        private Countdown _dataUpdateCountdown;

        public ChefDataUpdateController(
            IChefDataUpdateService chefDataUpdateService,
            IChefEventProducer chefEventProducer,
            IOverlayFactory overlayFactory,
            ChefEventAggregator eventAggregator,
            IChefCookingFlowManager cookingFlowManager,
            IChefUpdateTimeProvider chefUpdateTimeProvider,
            ChefSession chefSession)
        {
            _chefDataUpdateService = chefDataUpdateService;
            _chefEventProducer = chefEventProducer;
            _overlayFactory = overlayFactory;
            _eventAggregator = eventAggregator;
            _cookingFlowManager = cookingFlowManager;
            _chefUpdateTimeProvider = chefUpdateTimeProvider;
            _chefSession = chefSession;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // The countdown runs on the game's frame pulse and gets its target time only from
            // RefreshUpdateCountdown.
            _dataUpdateCountdown = new Countdown(ViewContext.View.Game.FramePulse, 100f, 0f);
        }

        protected override void OnStart()
        {
            _chefEventProducer.IngredientsClaimed += OnIngredientsClaimed;
            _chefEventProducer.PantryPassClaimed += OnPantryPassClaimed;
            _chefEventProducer.ExtraDishLimitedRewardReceived += OnExtraDishLimitedRewardReceived;

            _dataUpdateCountdown.Stopped += OnUpdateCountdownStopped;

            _eventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
            _eventAggregator.GardenStatusUpdated.Subscribe(OnGardenStatusUpdated);
            _eventAggregator.ChefDataUpdateRequested.Subscribe(OnChefDataUpdateRequested);
        }

        /// <summary>
        /// Detaches exactly the handlers OnStart attached, so a stopped controller starts no
        /// further refreshes from these sources; the countdown object itself lives until OnDispose.
        /// </summary>
        protected override void OnStop()
        {
            _chefEventProducer.IngredientsClaimed -= OnIngredientsClaimed;
            _chefEventProducer.PantryPassClaimed -= OnPantryPassClaimed;
            _chefEventProducer.ExtraDishLimitedRewardReceived -= OnExtraDishLimitedRewardReceived;

            _dataUpdateCountdown.Stopped -= OnUpdateCountdownStopped;

            _eventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
            _eventAggregator.GardenStatusUpdated.Unsubscribe(OnGardenStatusUpdated);
            _eventAggregator.ChefDataUpdateRequested.Unsubscribe(OnChefDataUpdateRequested);
        }

        protected override void OnDispose()
        {
            _dataUpdateCountdown.Dispose();
        }

        private async void OnIngredientsClaimed(RewardModel[] rewards)
        {
            await UpdateAsync(rewards);
        }

        /// <summary>
        /// Runs on the countdown's Stopped event; the scheduled refresh starts only after the
        /// cooking flow manager's WaitAsync completes.
        /// </summary>
        private async void OnUpdateCountdownStopped(TimeSpan timeSpan)
        {
            await _cookingFlowManager.WaitAsync();
            await UpdateAsync();
        }

        private void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
        {
            RefreshUpdateCountdown();
        }

        private void OnGardenStatusUpdated()
        {
            RefreshUpdateCountdown();
        }

        private void RefreshUpdateCountdown()
        {
            // When the provider yields a next update time, the countdown is started toward it;
            // without one it is paused until a later notification supplies a time.
            if (_chefUpdateTimeProvider.TryGet(out DateTime managerUpdateTime))
            {
                _dataUpdateCountdown.Start(managerUpdateTime);
            }
            else
            {
                _dataUpdateCountdown.Pause();
            }
        }

        private async void OnPantryPassClaimed(RewardModel[] rewards)
        {
            await UpdateAsync(rewards);
        }

        private async Task UpdateAsync(RewardModel[] rewards)
        {
            // A refresh runs if at least one reward comes from something other than an accepted
            // trade offer. For example, [ChefTradeOfferAccepted] skips it,
            // [ChefTradeOfferAccepted, any other event] refreshes, and an empty array skips it
            // because Any returns false.
            if (rewards.Any(r => r.Event != RewardEvent.ChefTradeOfferAccepted))
            {
                await UpdateAsync();
            }
        }

        private async Task UpdateAsync()
        {
            ChefRequestDataResult dataResult;

            // The child view context and the spinner overlay are both disposed when the using
            // blocks end, before the result is inspected, so the spinner covers only the request
            // itself.
            using (IViewContext childViewContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                dataResult = await _chefDataUpdateService.UpdateChefDataAsync(childViewContext, StopToken);
                // If the controller died during the await, no event is dispatched; leaving the
                // using blocks still disposes the overlay and the context.
                if (IsControllerDead)
                {
                    return;
                }
            }

            // Only Maintenance and Closed lead to further action; any other result ends the
            // refresh here.
            switch (dataResult.ApiCommandResult)
            {
                case ChefApiCommandResult.Maintenance:
                    DispatchBubblingEvent(ChefUnderMaintenanceEvent.Default);
                    break;
                case ChefApiCommandResult.Closed:
                    DispatchBubblingEvent(ChefIsClosedEvent.Default);
                    break;
            }
        }

        private async void OnExtraDishLimitedRewardReceived(RewardModel[] rewards)
        {
            // The session flag is set before the refresh starts, so it is already true when the
            // refreshed data arrives. It is set even when the refresh is skipped because every
            // reward is an accepted trade offer.
            _chefSession.ExtraDishRewardAnimationRequested = true;
            await UpdateAsync(rewards);
        }

        private async void OnChefDataUpdateRequested()
        {
            await UpdateAsync();
        }
    }
}
