/*
 * Controls the second-chance purchase popup for a feature. OnInitialize starts a countdown that
 * ends five minutes after initialization, and the popup closes when the countdown raises Stopped.
 * Before showing, the popup is cancelled if any of the feature's collection items is already
 * collected in the game session. The popup gets the feature's items. A completed payment either
 * runs its rewards through the rewards handler or continues the feature workflow. OnDispose
 * detaches the countdown handler and disposes the countdown.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Commands;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.FeaturedSystem.Views;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.Features.Payments.Models;
using BB.Features.Rewards;
using BB.Features.SecondChance.Models;
using BB.Features.SecondChance.View;
using BB.Features.Utils;
using BB.Utils;
using BB.MonosyneExt;
using BB.ScreenTracking;
using Core;
using BB.Controllers;
using Monosyne;
using XLog;

namespace BB.Features.SecondChance
{
    internal class SecondChancePopupController : GenericFeatureControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(SecondChancePopupController));
        
        /// <summary>
        /// Time the offer stays open after initialization before the controller closes it.
        /// </summary>
        private static readonly TimeSpan ShowTimeout = TimeSpan.FromMinutes(5);

        private readonly Parameters _parameters;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly GameSession _gameSession;
        private readonly Countdown _countdown;

        public SecondChancePopupController(
            Parameters parameters,
            IFramePulse framePulse,
            IComponentsBinder binder,
            IFeaturedViewProvider viewProvider,
            IShowPopupCommand showPopupCommand,
            IRewardsHandler rewardsHandler,
            GameSession gameSession,
            IFeatureWorkflowProcessor featureWorkflowProcessor,
            IScreenTracker screenTracker,
            IActionsBinder actionsBinder,
            Func<FeatureErrorContext, IFeatureBindingErrorHandler> bindingErrorHandlerFactory)
            : base(
                parameters,
                binder,
                viewProvider,
                showPopupCommand,
                featureWorkflowProcessor,
                screenTracker,
                actionsBinder,
                bindingErrorHandlerFactory)
        {
            _parameters = parameters;
            _showPopupCommand = showPopupCommand;
            _rewardsHandler = rewardsHandler;
            _gameSession = gameSession;
            
            Feature.DisplayOnce = false;
            _countdown = new Countdown(framePulse, 1000f, 1000f);
        }

        protected override void OnInitialize()
        {
            // The handler is attached before Start so a stop raised during or right after start
            // still closes the popup; OnDispose removes it again.
            _countdown.Stopped += OnSecondChanceExpire;
            _countdown.Start(Time.Now.Add(ShowTimeout));

            base.OnInitialize();
        }

        protected override System.Threading.Tasks.Task<bool> PrepareViewToShowAsync()
        {
            var collectionItem = _parameters.FeatureModel.CollectionItems
                .Select(i => i.CollectionItemId);
            // If any item has already been collected, Cancel runs and false stops the base from
            // preparing the view; the popup is never created.
            if (CheckCollectionItemsCollectedBefore(collectionItem))
            {
                 Cancel();
                return System.Threading.Tasks.Task.FromResult(false);
            }
            return base.PrepareViewToShowAsync();
        }

        protected override bool ValidateView(IContentView view, FeatureModel feature)
        {
            return true; // no validation needed
        }


        protected override async System.Threading.Tasks.Task<OperationResult<IFeaturedPopup>> CreatePopupAsync(System.Threading.CancellationToken token)
        {
            // No overlay is placed behind this popup. If creation does not complete, the empty
            // result is returned and no items are set.
            var popupResult = await _showPopupCommand.CreatePopupAsync<ISecondChancePurchasePopup, bool>(ViewContext, token, OverlaySettings.NoOverlay);
            if (popupResult.IsCompleted)
            {
                var popup = popupResult.Result;
                // Items must be set here: the popup's SetContent places them and skips placement
                // when no items were given.
                popup.SetCollectionItems(_parameters.FeatureModel.CollectionItems);

                return new OperationResult<IFeaturedPopup>(popup);
            }

            return new OperationResult<IFeaturedPopup>();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // A completed payment that carries rewards is consumed here, returning true, and the
            // rewards are handled asynchronously. One without rewards calls Continue and then
            // still goes to base.HandleEvent. Events that are not completed payments go straight
            // to the base.
            if (e is FeaturedSystemPaymentEvent pe && pe.IsPaymentCompleted)
            {
                PaymentTicket ticket = pe.Ticket;
                if (ticket.Rewards.Any())
                {
                    ProcessRewards(ticket.Rewards);
                    return true;
                }
                Continue();
            }

            return base.HandleEvent(e);
        }

        protected override void OnDispose()
        {
            // Detached before Dispose so disposing the countdown cannot call Close on a controller
            // that is being torn down.
            _countdown.Stopped -= OnSecondChanceExpire;
            _countdown.Dispose();
            base.OnDispose();
        }

        private void OnSecondChanceExpire(TimeSpan timeSpan)
        {
            Close();
        }

        /// <summary>
        /// The rewards are shown in a child view context that is disposed once handling ends. The
        /// workflow continues only if at least one reward is a second-chance shadow card; otherwise
        /// the controller stays where it is.
        /// </summary>
        private async void ProcessRewards(RewardModel[] resultRewards)
        {
            using (var childViewContext = ViewContext.CreateChild())
            {
                await _rewardsHandler.HandleAsync(this, resultRewards, null, childViewContext);
                if (resultRewards.Any(x => x.Type == RewardType.SecondChanceShadowCard))
                {
                    Continue();
                }
            }
        }

        /// <summary>
        /// Checks ids in order and stops at the first collected item. An id missing from the
        /// session yields null, which counts as not collected. For example, ids [5, 7] with 5
        /// unknown and 7 collected log a warning for 7 and return true.
        /// </summary>
        private bool CheckCollectionItemsCollectedBefore(System.Collections.Generic.IEnumerable<int> ids)
        {
            foreach (var id in ids)
            {
                var item = _gameSession.CollectionItemsById.GetWithDefault(id, default);
                if (item?.IsCollected == true) 
                {
                    Log.Warn($"Second chance feature is present, but collection item {item.Id} was collected before feature was triggered. Suppressing Second chance popup.");
                    return true;
                }
            }

            return false;
        }

        internal class Parameters : FeatureControllerParameters
        {
            /// <summary>
            /// Collection items for the popup, as built by the factory.
            /// </summary>
            public readonly SecondChanceFeatureModel FeatureModel;

            public Parameters(FeatureModel feature, SecondChanceFeatureModel featureModel)
            :base(feature, true, true)
            {
                FeatureModel = featureModel;
            }
        }
    }
}
