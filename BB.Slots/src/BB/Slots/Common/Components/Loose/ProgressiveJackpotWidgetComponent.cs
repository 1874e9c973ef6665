/*
 * Animates one progressive jackpot counter inside a widget. Server updates set a target value, and
 * a per-frame ticker moves the displayed value toward it, normally arriving about one second after
 * the next update is due. The shown amount is the animated base plus the model's reset value times
 * the active bet's multiplier, so a bet change that matches a tier rescales it at once. A matching
 * ShowJackpotWinnerEvent pauses the ticker and update handling while the winner is shown, then
 * restarts the counter from zero. Subscriptions are made in OnStart and removed in OnStop.
 */
namespace BB.Slots.Common.Components.Loose
{
    using System.Linq;
    using BB.Controllers;
    using BB.Features.User.Avatar.Models;
    using BB.Features.User.Avatar.Views;
    using BB.Slots.Common.Data;
    using BB.Slots.Common.Data.Betting;
    using BB.Slots.Common.Flow;
    using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Views;
    using BB.Slots.Common.Info;
    using BB.Slots.Common.Networking.Dto.Machine;
    using BB.Slots.Common.Networking.Models.Jackpots;
    using BB.Slots.Common.Networking.Models.Machine;
    using Monosyne.Scene.Components;
    using System;
    using BB.Slots.Common.Components.Events;
    using BB.Features.User.Avatar;

    internal class ProgressiveJackpotWidgetComponent : LooseSlotComponentBase
    {
        /// <summary>
        /// Ticker granularity in milliseconds: 1000 / 8 = 125. The view is redrawn at most eight
        /// times a second, and _amountStep is expressed per 125 ms.
        /// </summary>
        private const int UpdateInterval = 1000 / 8;
        /// <summary>
        /// 1000 ms is added to the server's time to the next update, so the count-up normally ends
        /// after that update is due rather than before it.
        /// </summary>
        private const int UpdateBuffer = 1 * 1000;
        /// <summary>
        /// Used for the winner display when the server reports no positive time to the next update.
        /// </summary>
        private const int DefaultShowWinnerDuration = 5000;

        private readonly Parameters _parameters;
        private readonly IBettingManager _bettingManager;
        private readonly ISlotStateProvider _slotStateProvider;
        private readonly ISlotDataModelsHolder _dataModelsHolder;
        private readonly IUserAvatarViewFactory _avatarViewFactory;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private JackpotEligibility _eligibility;
        private bool _isGiftedSpin;

        private float _resetMultiplier;
        /// <summary>
        /// The unrounded base value being animated. Zero means not yet seeded, which
        /// OnProgressiveJackpotUpdateReceived treats specially.
        /// </summary>
        private float _currentValue;
        /// <summary>
        /// The amount added per UpdateInterval of elapsed frame time. At zero or below, the ticker
        /// does nothing.
        /// </summary>
        private float _amountStep;
        private int _targetValue;
        /// <summary>
        /// Time accumulated since the view was last redrawn, in the same units as UpdateInterval.
        /// </summary>
        private float _deltaTime;
        private int _showWinnerDuration;

        public ProgressiveJackpotWidgetComponent(
            Parameters parameters,
            IBettingManager bettingManager,
            ISlotStateProvider slotStateProvider,
            ISlotDataModelsHolder dataModelsHolder,
            IUserAvatarViewFactory avatarViewFactory,
            IUserAvatarViewModelFactory avatarViewModelFactory)
        {
            _parameters = parameters;
            _bettingManager = bettingManager;
            _slotStateProvider = slotStateProvider;
            _dataModelsHolder = dataModelsHolder;
            _avatarViewFactory = avatarViewFactory;
            _avatarViewModelFactory = avatarViewModelFactory;
        }

        /// <summary>
        /// The active bet's tier is applied first, so the starting amount uses the right reset
        /// multiplier. First throws if the holder has no entry for this widget's jackpot id.
        /// _currentValue stays at zero here, so the first server update seeds the animation from
        /// its PreviousValue.
        /// </summary>
        protected override void OnInitialize()
        {
            UpdateJackpotsTier(_bettingManager.ActiveBet);

            ProgressiveJackpotUpdateModel jackpotUpdate = _dataModelsHolder.ProgressiveJackpotUpdate.Jackpots
                .First(j => j.JackpotId == _parameters.Model.JackpotId);

            _showWinnerDuration = jackpotUpdate.TimeToNextUpdate <= 0 ? DefaultShowWinnerDuration : jackpotUpdate.TimeToNextUpdate;
            SetJackpotAmount(jackpotUpdate.CurrentValue);
            _targetValue = jackpotUpdate.CurrentValue;
        }

        protected override void OnStart()
        {
            _bettingManager.BetChanged += BettingManagerOnBetChanged;
            _dataModelsHolder.ProgressiveJackpotUpdateReceived += OnProgressiveJackpotUpdateReceived;
            ((IBaseComponentHolder)_parameters.View.Control).FramePulse.FramePulsate += FramePulseOnPulsate;
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Only winner events for this widget's jackpot id are acted on. Every event still
            // reaches the base handler, and that handler's result is returned.
            if (e is ShowJackpotWinnerEvent showWinnerEvent && showWinnerEvent.JackpotId == _parameters.Model.JackpotId)
            {
                ShowJackpotWinNotification(showWinnerEvent.Avatar, showWinnerEvent.UserName);
            }

            return base.HandleEvent(e);
        }

        protected override void OnStop()
        {
            _bettingManager.BetChanged -= BettingManagerOnBetChanged;
            _dataModelsHolder.ProgressiveJackpotUpdateReceived -= OnProgressiveJackpotUpdateReceived;
            ((IBaseComponentHolder)_parameters.View.Control).FramePulse.FramePulsate -= FramePulseOnPulsate;
        }

        private void BettingManagerOnBetChanged(SpinBet bet)
        {
            UpdateJackpotsTier(bet);
        }

        /// <summary>
        /// Tiers are matched on the bet's Index. With no plugin or no matching tier, the previous
        /// eligibility and multiplier stay in effect. On a match, the current base value is redrawn
        /// so the new multiplier shows at once.
        /// </summary>
        private void UpdateJackpotsTier(SpinBet bet)
        {
            if (_dataModelsHolder.MachineDataModel.TryGetPlugin(out ProgressiveJackpotPluginModel jackpotPluginModel))
            {
                ProgressiveJackpotTierModel tierModel = jackpotPluginModel.Tiers.FirstOrDefault(t => t.Tier == bet.Index);
                if (tierModel != null)
                {
                    _eligibility = tierModel.JackpotEligibility;
                    _resetMultiplier = bet.ProgressiveJackpotResetMultiplier;
                    _isGiftedSpin = bet.OverrideSource == BetOverrideSource.GiftSpins;
                    _parameters.View.SetEligibility(tierModel.JackpotEligibility, _isGiftedSpin, _slotStateProvider.BonusSpins.IsActive);
                    SetJackpotAmount(_currentValue);
                }
            }
        }

        private void OnProgressiveJackpotUpdateReceived(ProgressiveJackpotsUpdateModel model)
        {
            ProgressiveJackpotUpdateModel jackpotUpdate = model.Jackpots.First(j => j.JackpotId == _parameters.Model.JackpotId);

            int timeToNextUpdate = jackpotUpdate.TimeToNextUpdate;

            // A server value lower than the displayed one, such as after a payout, is applied at
            // once with no animation, and the ticker is stopped.
            if (_currentValue > jackpotUpdate.CurrentValue)
            {
                _currentValue = jackpotUpdate.CurrentValue;
                _targetValue = jackpotUpdate.CurrentValue;
                SetJackpotAmount(_currentValue);
                _amountStep = 0f;
                return;
            }

            // When the value has not grown since the previous update, the time is cut to a fifth
            // before the buffer is added, so 4000 ms becomes 800.
            if (jackpotUpdate.PreviousValue > 0 && jackpotUpdate.PreviousValue == jackpotUpdate.CurrentValue)
            {
                timeToNextUpdate /= 5;
            }

            // A zero value means unseeded, at start or after a winner reset. The animation then
            // begins from the server's previous value, clamped to the target below.
            if (_currentValue < 0.00001f)
            {
                _currentValue = jackpotUpdate.PreviousValue;
            }

            _targetValue = jackpotUpdate.CurrentValue;

            if (_currentValue > _targetValue)
            {
                _currentValue = _targetValue;
            }

            timeToNextUpdate += UpdateBuffer;
            // Example: current 1000, target 2000, time 4000 ms. Adding the buffer gives 5000 ms,
            // which is 5000 / 125 = 40 intervals, so the step is 1000 / 40 = 25 per interval.
            _amountStep = (_targetValue - _currentValue) / (timeToNextUpdate / (float)UpdateInterval);
        }

        /// <summary>
        /// While the winner is shown, both the ticker and server updates are detached, so the
        /// counter stays frozen.
        /// </summary>
        private async void ShowJackpotWinNotification(UserAvatarModel avatar, string userName)
        {
            ((IBaseComponentHolder)_parameters.View.Control).FramePulse.FramePulsate -= FramePulseOnPulsate;
            _dataModelsHolder.ProgressiveJackpotUpdateReceived -= OnProgressiveJackpotUpdateReceived;

            IUserAvatarView avatarView = _avatarViewFactory.Create(_parameters.View.AvatarSize);
            UserAvatarViewModel viewModel = _avatarViewModelFactory.Create(avatar, 0);
            avatarView.ViewModel = viewModel;

            await _parameters.View.ShowWinnerAsync(userName, _showWinnerDuration, avatarView);
            // If the controller is gone by the time the display ends, the handlers stay detached.
            // Otherwise the base restarts at zero, so only the reset-value part is shown until
            // updates arrive.
            if (IsControllerAlive)
            {
                _amountStep = 0;
                _currentValue = 0f;
                SetJackpotAmount(0);
                _parameters.View.SetEligibility(_eligibility, _isGiftedSpin, _slotStateProvider.BonusSpins.IsActive);
                ((IBaseComponentHolder)_parameters.View.Control).FramePulse.FramePulsate += FramePulseOnPulsate;
                _dataModelsHolder.ProgressiveJackpotUpdateReceived += OnProgressiveJackpotUpdateReceived;
            }
        }

        /// <summary>
        /// Advances the value in proportion to the elapsed time. The view is redrawn when the value
        /// reaches the clamped target or when at least one UpdateInterval has passed since the last
        /// redraw.
        /// </summary>
        private void FramePulseOnPulsate(float dt)
        {
            if (_amountStep > 0)
            {
                _deltaTime += dt;
                _currentValue += _amountStep * (dt / UpdateInterval);

                if (_currentValue >= _targetValue)
                {
                    _currentValue = _targetValue;
                    SetJackpotAmount(_currentValue);
                    _amountStep = 0;
                    _deltaTime = 0f;
                }
                else if (_deltaTime >= UpdateInterval)
                {
                    SetJackpotAmount(_currentValue);
                    _deltaTime = 0f;
                }
            }
        }

        private void SetJackpotAmount(float baseAmount)
        {
            _parameters.View.SetJackpotAmount(CalculateJackpotAmount(baseAmount));
        }

        /// <summary>
        /// Example: base 1234.6, ResetValue 500 and multiplier 2 give 2234.6, which rounds to 2235.
        /// Math.Round uses banker's rounding, so exact halves go to the even integer.
        /// </summary>
        private int CalculateJackpotAmount(float baseAmount)
        {
            return (int)Math.Round(baseAmount + _parameters.Model.ResetValue * _resetMultiplier);
        }

        public class Parameters
        {
            public ProgressiveJackpotModel Model;
            public IProgressiveJackpotWidgetView View;
        }
    }
}
