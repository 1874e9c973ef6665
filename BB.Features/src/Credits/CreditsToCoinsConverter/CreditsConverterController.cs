/*
 * Drives the credits-to-coins popup: the player picks how many credits to convert, the popup shows
 * the matching coin amount, and the convert action buys the coins and claims the resulting
 * rewards. The selected amount lives in the Credits property, which clamps it to the current
 * balance and pushes every derived value and button state to the popup. The balance comes from the
 * session inventory at start and afterwards from the credits change event. The popup is created in
 * OnInitialize and must exist before OnStart, since both setters write to it. Handlers are
 * attached in OnStart and detached in OnStop.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features;
using BB.Features.Assets.Common;
using BB.Features.Communication;
using BB.Features.Credits.CreditsToCoinsConverter.Commands;
using BB.Features.Credits.CreditsToCoinsConverter.Views;
using BB.Features.Rewards;
using BB.Features.User.Inventory.Credits;
using BB.UI.ShowingBehavior;
using DynamicConfig;
using Monosyne;

namespace BB.Features.Credits.CreditsToCoinsConverter
{
    public class CreditsConverterController : ControllerWithResultBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICommonSounds _sounds;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IPurchaseCoinsCommand _purchaseCoinsCommand;
        private readonly IRewardsManager _rewardsManager;
        private readonly ICreditsEventProducer _creditsEventProducer;
        private readonly ISessionUpdateService _sessionUpdateService;
        private readonly GameSession _session;
        /// <summary>
        /// Coins per credit, read from dynamic config.
        /// </summary>
        private readonly int _conversionRate;
        private readonly float _incrementAcceleration;
        private ICreditsConverterPopup _popup;

        /// <summary>
        /// Starts at -1 so the first clamped assignment, which is always 0 or more, differs from it
        /// and pushes the initial state to the popup.
        /// </summary>
        private long _credits = -1;
        private long _balance;
        private long _coins;
        private float _increment;

        public CreditsConverterController(
            IDynamicConfig dynamicConfig,
            IUiFactory uiFactory,
            IOverlayFactory overlayFactory,
            ICommonSounds sounds,
            IShowPopupCommand showPopupCommand,
            IPurchaseCoinsCommand purchaseCoinsCommand,
            IRewardsManager rewardsManager,
            ICreditsEventProducer creditsEventProducer,
            ISessionUpdateService sessionUpdateService,
            GameSession session)
        {
            _uiFactory = uiFactory;
            _showPopupCommand = showPopupCommand;
            _creditsEventProducer = creditsEventProducer;
            _rewardsManager = rewardsManager;
            _session = session;
            _sessionUpdateService = sessionUpdateService;
            _overlayFactory = overlayFactory;
            _sounds = sounds;
            _purchaseCoinsCommand = purchaseCoinsCommand;
            _conversionRate = dynamicConfig.Get<int>("credits_converter:conversion_rate");
            _incrementAcceleration = dynamicConfig.Get<float>("credits_converter:increment_acceleration");
        }

        private long Credits
        {
            get => _credits;
            set
            {
                // Clamps to the range 0 to balance, with Max applied last so a negative balance
                // still gives 0; with a balance of 5, setting 7 yields 5 and setting -3 yields 0.
                value = Math.Min(value, _balance);
                value = Math.Max(0, value);
                if (_credits != value)
                {
                    _credits = value;
                    _popup.Credits = _credits;
                    // For example, 3 credits at a rate of 100 give 300 coins; this same value is
                    // later sent to the purchase.
                    _coins = _credits * _conversionRate;
                    _popup.Coins = _coins;
                    _popup.ConvertEnabled = _credits > 0;
                    _popup.DecreaseEnabled = _credits > 0;
                    _popup.IncreaseEnabled = _credits < _balance;
                }
            }
        }

        private long Balance
        {
            set
            {
                _balance = value;
                // Shrinks the selection when the new balance is below it; on the first call
                // Math.Min(-1, balance) is -1, which the Credits setter clamps to 0.
                Credits = Math.Min(_credits, _balance);
                _popup.Balance = _balance;
            }
        }

        protected override void OnInitialize()
        {
            _popup = _uiFactory.Create<ICreditsConverterPopup>();
        }

        protected override async void OnStart()
        {
            Balance = _session.UserInventory.Credits;
            Credits = _credits;

            _popup.IncreaseClicked += OnIncreaseClicked;
            _popup.DecreaseClicked += OnDecreaseClicked;
            _popup.IncreaseRepeated += OnIncreaseRepeated;
            _popup.DecreaseRepeated += OnDecreaseRepeated;
            _popup.ConvertClicked += OnConvertClicked;
            _creditsEventProducer.Changed += OnBalanceChanged;

            // The controller completes once the popup-showing task finishes.
            await _showPopupCommand.ShowPopupAsync(this, _popup, ShowingBehaviors.DefaultNoTapOutside);

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            _popup.IncreaseClicked -= OnIncreaseClicked;
            _popup.DecreaseClicked -= OnDecreaseClicked;
            _popup.IncreaseRepeated -= OnIncreaseRepeated;
            _popup.DecreaseRepeated -= OnDecreaseRepeated;
            _popup.ConvertClicked -= OnConvertClicked;
            _creditsEventProducer.Changed -= OnBalanceChanged;
        }

        protected override void OnDispose()
        {
            _popup.Dispose();
        }

        private async void OnConvertClicked()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            using (await _sessionUpdateService.LockAsync())
            {
                // Purchases _coins as it stands at the click, which is Credits times the
                // conversion rate.
                var result = await _purchaseCoinsCommand.ExecuteAsync(this, _coins, StopToken);
                if (result.IsCompleted)
                {
                    var purchasedRewards = result.Result;
                    _rewardsManager.ClaimRewards(purchasedRewards);
                    _sounds.PlayBuyCollectionSound();
                }
            }
        }

        private void OnBalanceChanged(long current, long previous)
        {
            Balance = current;
        }

        private void OnIncreaseClicked()
        {
            Credits++;
        }

        private void OnDecreaseClicked()
        {
            Credits--;
        }

        private void OnIncreaseRepeated(bool initial)
        {
            Credits += HandleIncrement(initial);
        }

        private void OnDecreaseRepeated(bool initial)
        {
            Credits -= HandleIncrement(initial);
        }

        private long HandleIncrement(bool initial)
        {
            // A new hold restarts the step at 1 before the first multiplication.
            if (initial)
            {
                _increment = 1f;
            }

            // Each repeat multiplies the step, and Convert.ToInt64 rounds to the nearest value
            // with ties to even; with an acceleration of 1.5 the steps are 1.5, 2.25 and 3.375,
            // which yield 2, 2 and 3.
            _increment *= _incrementAcceleration;
            return Convert.ToInt64(_increment);
        }
    }
}
