/*
 * Offers a paid extra spin on the big win wheels and completes with true only when a payment flow
 * ends with PaymentStatus.Completed. Every other path completes with false: an unknown feature
 * type, a failed content bind, a cancel click, or a payment that does not complete. OnInitialize
 * builds the feature model and picks the V1 or V2 button view. OnStart restores hidden wheels,
 * binds the feature content to the button, records an impression and wires the buttons. A
 * PaymentFlowResult reaches HandleEvent, is processed by the payment handler and is then raised on
 * PurchaseHandled, which the purchase click handler is waiting on.
 */
using System;
using System.Threading.Tasks;
using Core.Utils;
using BB.Assets;
using BB.Controllers;
using BB.Features.LootInformation;
using BB.Features.LootInformation.Models;
using BB.Features.Payments;
using BB.Features.Payments.Cash;
using BB.Features.Payments.Models;
using BB.Commands;
using Monosyne;
using Packages;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Views;
using BB.Slots.Features.BigWinWheels.Controllers.Parameters;
using BB.Slots.Features.BigWinWheels.Views;
using BB.MonosyneExt;

namespace BB.Slots.Features.BigWinWheels.Controllers
{
    internal class BigWinWheelsPurchaseController : ControllerWithResultBase<bool>
    {
        private readonly BigWinWheelsPurchaseControllerParams _parameters;
        private readonly IUiFactory _uiFactory;
        private readonly IFeatureFactory _featureFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IPaymentFlowResultHandler _paymentFlowResultHandler;
        private readonly IFeaturedSystemViewDecorator _featuredSystemViewDecorator;
        private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;
        private readonly ICreateControllerCommand _createControllerCommand;

        private IBigWinWheelsPurchaseButtonView _purchaseButton;
        private LootInfoTooltipModel _lootInfoTooltipModel;
        /// <summary>
        /// Built from the frame's purchase feature. Its Type picks the button view, and its ids and
        /// models are reported on impression and close.
        /// </summary>
        private FeatureModel _feature;
        
        /// <summary>
        /// Starts with a no-op handler, so raising the event with no real subscriber does not
        /// throw.
        /// </summary>
        private event Action<PaymentFlowResult> PurchaseHandled = _ => { };

        public BigWinWheelsPurchaseController(BigWinWheelsPurchaseControllerParams parameters, IUiFactory uiFactory, IFeatureFactory featureFactory, IOverlayFactory overlayFactory, IPaymentFlowResultHandler paymentFlowResultHandler, IFeaturedSystemViewDecorator featuredSystemViewDecorator, IFeatureWorkflowProcessor featureWorkflowProcessor, ICreateControllerCommand createControllerCommand)
        {
            _parameters = parameters;
            _uiFactory = uiFactory;
            _featureFactory = featureFactory;
            _overlayFactory = overlayFactory;
            _paymentFlowResultHandler = paymentFlowResultHandler;
            _featuredSystemViewDecorator = featuredSystemViewDecorator;
            _featureWorkflowProcessor = featureWorkflowProcessor;
            _createControllerCommand = createControllerCommand;
        }

        protected override void OnInitialize()
        {
            _feature = _featureFactory.Create(_parameters.Frame.PurchaseFeature);

            // Any feature type other than these two leaves _purchaseButton null. OnStart then
            // completes with false.
            switch (_feature.Type)
            {
                case FeatureType.BigWinWheelsV1PurchaseSpin:
                    _purchaseButton = _uiFactory.Create<BigWinWheelsV1PurchaseButtonView>(true);
                    break;
                case FeatureType.BigWinWheelsV2PurchaseSpin:
                    _purchaseButton = _uiFactory.Create<BigWinWheelsV2PurchaseButtonView>(true);
                    break;
            }
        }

        protected override async void OnStart()
        {
            if (_purchaseButton == null)
            {
                Complete(false);
                return;
            }

            if (_parameters.View.AreWheelsHidden)
            {
                await _parameters.View.RestoreWheelsAsync().ConfigureAwait(true);
            }

            // Restoring the wheels is awaited, so the controller may have stopped meanwhile. In
            // that case it returns without completing.
            if (!IsControllerAlive)
            {
                return;
            }

            // Content is bound with the background hidden and can be cancelled through StopToken.
            // The button is shown only after a completed bind.
            var bindResult = await _featuredSystemViewDecorator.BindContentAsync(_purchaseButton, _feature, this, StopToken, new FeatureComponentsBinderParameters(isBackgroundHidden: true)).ConfigureAwait(true);

            if (bindResult.IsCompleted)
            {
                _featureWorkflowProcessor.ProcessImpression(_feature.ImpressionModel);

                _parameters.View.AddPurchaseButton(_purchaseButton);

                // The multiplier is shown only when buying raises it. For example, with a purchase
                // multiplier of 3 and a current one of 2, the value 3 is shown. When the two are
                // equal the container is left untouched.
                if (_parameters.Frame.CoinsMultiplierForPurchase > _parameters.Frame.CoinsMultiplier)
                {
                    _parameters.View.SetMultiplierValue(_parameters.Frame.CoinsMultiplierForPurchase);
                    _parameters.View.ToggleCoinsMultiplierContainer(true);
                }

                _parameters.View.TogglePurchaseContainer(true);

                // Loot info is set up before Subscribe, so LootInfoClicked never runs with a stale
                // model.
                SetupLootInfoButton();
                Subscribe();
            }
            else
            {
                Complete(false);
            }
        }

        /// <summary>
        /// The null check covers controllers whose feature type had no button. A close is reported
        /// for every created button.
        /// </summary>
        protected override void OnStop()
        {
            Unsubscribe();

            if (_purchaseButton != null)
            {
                _parameters.View.RemovePurchaseButton(_purchaseButton);
                _featureWorkflowProcessor.ProcessClose(_feature.UniqueId, _feature.InstrumentationModel);
            }
        }

        protected override void OnDispose()
        {
            _purchaseButton?.DisposeIfNotNull();
        }

        /// <summary>
        /// Payment results are consumed here and do not reach the base handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is PaymentFlowResult paymentFlowResult)
            {
                HandlePaymentFlowResult(paymentFlowResult);
                return true;
            }

            return base.HandleEvent(e);
        }

        private void SetupLootInfoButton()
        {
            // A missing BigWinGame or a missing LootInfo hides the loot info button.
            _lootInfoTooltipModel = _parameters.Frame.BigWinGame?.LootInfo;
            _parameters.View.LootInfoVisible = _lootInfoTooltipModel != null;
        }

        /// <summary>
        /// PurchaseHandled is raised only after the payment handler finishes, so the waiting click
        /// handler acts on a result that has already been processed.
        /// </summary>
        private async void HandlePaymentFlowResult(PaymentFlowResult paymentFlowResult)
        {
            await _paymentFlowResultHandler.HandleAsync(this, paymentFlowResult).ConfigureAwait(true);
            PurchaseHandled(paymentFlowResult);
        }

        /// <summary>
        /// Unsubscribing first disables cancel, loot info and repeat clicks while the payment runs.
        /// The invisible overlay also blocks input until the result arrives.
        /// </summary>
        private async void PurchaseButtonOnClicked()
        {
            Unsubscribe();

            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                // Waits for the next PurchaseHandled raise, or for StopToken. Result is read only
                // after IsCompleted is confirmed.
                var result = await TaskUtils.OperationResultFromEvent<PaymentFlowResult>(h => PurchaseHandled += h, h => PurchaseHandled -= h, StopToken).ConfigureAwait(true);

                // If the controller stopped while waiting, it does not complete.
                if (IsControllerAlive)
                {
                    // On success the multiplier and purchase containers are hidden before
                    // completing with true.
                    if (result.IsCompleted && result.Result.Status == PaymentStatus.Completed)
                    {
                        _parameters.View.ToggleCoinsMultiplierContainer(false);
                        _parameters.View.TogglePurchaseContainer(false);
                        Complete(true);
                    }
                    else
                    {
                        Complete(false);
                    }
                }
            }
        }

        private void CancelPurchaseButtonOnClicked()
        {
            Unsubscribe();
            Complete(false);
        }

        /// <summary>
        /// Opens a LootInfoController in a child view context. The context is disposed once that
        /// controller finishes.
        /// </summary>
        private async void OnLootInfoClicked()
        {
            var controllerParameters = new LootInfoController.Parameters(_lootInfoTooltipModel, PackageList.BigWinWheelsLootTooltipViewPath, _parameters.View.LootTooltipPlaceholder);

            using (var childViewContext = ViewContext.CreateChild())
            {
                await _createControllerCommand.CreateAndAddControllerAsync<LootInfoController, LootInfoController.Parameters, Unit>(this, controllerParameters, viewContext: childViewContext).ConfigureAwait(true);
            }
        }

        private void Subscribe()
        {
            _purchaseButton.Clicked += PurchaseButtonOnClicked;
            _parameters.View.CancelPurchaseButton.Clicked += CancelPurchaseButtonOnClicked;
            _parameters.View.LootInfoClicked += OnLootInfoClicked;
        }

        /// <summary>
        /// The button may be null when the feature type had no button view, and OnStop still calls
        /// this method.
        /// </summary>
        private void Unsubscribe()
        {
            _parameters.View.LootInfoClicked -= OnLootInfoClicked;
            _parameters.View.CancelPurchaseButton.Clicked -= CancelPurchaseButtonOnClicked;

            if (_purchaseButton != null)
            {
                _purchaseButton.Clicked -= PurchaseButtonOnClicked;
            }
        }
    }
}
