/*
 * Drives a panel with a pantry-pass button and a trade-offer button. SetPantryPasses keeps only
 * the active passes and an optional benefit, shows their summed picks on the pantry-pass button
 * and starts a repeating timer. Each tick checks whether the earliest pass end time has passed; if
 * so, the passes are filtered again and the countdown moves to the next end time. Button clicks go
 * out through the two events, or open the benefit tooltip when there are no picks. Several private
 * methods read _activePantryPasses, which is null until SetPantryPasses runs.
 */
using System;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Linq;
using System.Collections.Generic;
using BB.MonosyneExt;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Pantry.PantryPasses
{
    internal class ChefPantryButtonsPanelComponent : IChefPantryButtonsPanelComponent
    {
        /// <summary>
        /// Interval for the repeating GameTimer. The deadline is checked only on each tick, so an
        /// expiry can be noticed up to one interval late.
        /// </summary>
        private const float DefaultUpdateInterval = 1000.0f;

        private readonly IControlComponentHolder _indicationStates;
        private readonly IControlComponentHolder _ppAmountStates;
        private readonly AbstractTextRendererNode _ppAmountText;
        private readonly GameTimer _timer;
        private readonly AbstractButtonNode _tradeOfferButton;
        private readonly AbstractButtonNode _pantryPassButton;
        private readonly IChefPantryPassesTooltipComponent _tooltip;

        private bool _isPantryPassButtonVisible;
        private bool _isTradeOfferButtonVisible;

        private ChefPantryPassModel[] _activePantryPasses;
        private ChefPantryPassBenefitModel _pantryPassBenefit;
        /// <summary>
        /// Earliest EndTime among the active passes, set by StartCountdown and compared with
        /// Time.Now on every tick.
        /// </summary>
        private DateTime _zeroTime;

        /// <summary>
        /// Both events start with empty handlers, so they can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event Action TradeOfferButtonClicked = () => { };
        public event Action PantryPassButtonClicked = () => { };

        public ChefPantryButtonsPanelComponent(ContainerNode root, InputManager inputManager)
        {
            _indicationStates = root.FindByIdAndVerify<IControlComponentHolder>("icons_display");
            _ppAmountStates = root.FindByIdAndVerify<IControlComponentHolder>("pantry_pass_amount_states");
            _ppAmountText = root.FindByIdAndVerify<AbstractTextRendererNode>("pantry_pass_amount");

            _tradeOfferButton = root.FindByIdAndVerify<AbstractButtonNode>("trade_offer_btn");
            _tradeOfferButton.Clicked += OnTradeOfferButtonClicked;

            _timer = new GameTimer(DefaultUpdateInterval, root.Game.FramePulse, GameTimer.TimerMode.Repeat);
            // The timer stays stopped until StartCountdown finds at least one active pass.
            _timer.Stop();
            _timer.Elapsed += OnTimerElapsed;

            _pantryPassButton = root.FindByIdAndVerify<AbstractButtonNode>("pantry_pass_btn");
            _pantryPassButton.Clicked += OnPantryButtonClicked;

            _tooltip = new ChefPantryPassesTooltipComponent(root, inputManager);
        }

        /// <summary>
        /// Example: two active passes with Amount 2 and 3 and an active benefit with Amount 1 give
        /// 6 picks. The amount text then shows "6" and the button goes to "active". With 0 picks it
        /// goes to "inactive".
        /// </summary>
        public void SetPantryPasses(IReadOnlyList<ChefPantryPassModel> pantryPasses, ChefPantryPassBenefitModel pantryPassBenefit)
        {
            _activePantryPasses = pantryPasses.Where(pp => pp.IsActive).ToArray();
            _pantryPassBenefit = pantryPassBenefit;

            if (_pantryPassBenefit != null)
                _tooltip.SetData(_pantryPassBenefit);

            StartCountdown();
            UpdatePantryPassButton();
            
            if (GetTotalPicks() == 0) 
                _pantryPassButton.ToState("inactive");
            else
                _pantryPassButton.ToState("active");
        }

        public void Dispose()
        {
            _tooltip.Dispose();
            _pantryPassButton.Clicked -= OnPantryButtonClicked;
            _tradeOfferButton.Clicked -= OnTradeOfferButtonClicked;
            _timer.Elapsed -= OnTimerElapsed;
            _timer.Stop();
        }

        public void ShowTradeOfferButton()
        {
            // The four Show/Hide methods combine the two visibility flags into one of four
            // icons_display states. The state is chosen before the flag is updated, so it is based
            // on the other button's flag.
            _indicationStates.ToState(_isPantryPassButtonVisible ? "pp_to_icons" : "to_icon");
            _isTradeOfferButtonVisible = true;
        }

        public void HideTradeOfferButton()
        {
            _indicationStates.ToState(_isPantryPassButtonVisible ? "pp_icon" : "empty");
            _isTradeOfferButtonVisible = false;
        }

        public void ShowPantryPassButton()
        {
            _indicationStates.ToState(_isTradeOfferButtonVisible ? "pp_to_icons" : "pp_icon");
            _isPantryPassButtonVisible = true;
        }

        public void HidePantryPassButton()
        {
            _indicationStates.ToState(_isTradeOfferButtonVisible ? "to_icon" : "empty");
            _isPantryPassButtonVisible = false;
        }

        private void OnTimerElapsed()
        {
            if (_zeroTime.Subtract(Time.Now) < TimeSpan.Zero)
                OnTimerStopped();
        }

        private void OnTimerStopped()
        {
            // This relies on IsActive turning false for expired passes. It then re-arms the timer
            // on the next earliest end time, or stops it when no passes remain.
            _activePantryPasses = _activePantryPasses.Where(pp => pp.IsActive).ToArray();
            StartCountdown();
            UpdatePantryPassButton();
        }

        private void StartCountdown()
        {
            if (_activePantryPasses.Length > 0)
            {
                _zeroTime = _activePantryPasses.Select(pp => pp.EndTime).Min();
                _timer.Start();
            }
            else
            {
                _timer.Stop();
            }
        }

        private void OnTradeOfferButtonClicked()
        {
            TradeOfferButtonClicked();
        }

        private void UpdatePantryPassButton()
        {
            var totalPicks = GetTotalPicks();

            if (totalPicks >= 1)
            {
                _ppAmountText.SetText(totalPicks.ToString());
                _ppAmountStates.ToState("show");
            }
            else if (_pantryPassBenefit == null)     
            {
                // Reached only with zero picks and no benefit. With zero picks and a benefit
                // present, the current display is left unchanged.
                HidePantryPassButton();
            }
        }

        private int GetTotalPicks()
        {
            // The benefit adds picks only when it exists and is active; otherwise it adds nothing.
            int benefitPicks = (_pantryPassBenefit is { IsActive: true }) ? _pantryPassBenefit.Amount : 0;
            return _activePantryPasses.Sum(x => x.Amount) + benefitPicks;
        }

        private void OnPantryButtonClicked()
        {
            if (GetTotalPicks() >= 1)
                PantryPassButtonClicked();
            else
                ShowTooltip();
        }

        private void ShowTooltip()
        {
            // The tooltip opens only for a benefit that exists but is inactive. A null benefit
            // shows nothing.
            if (_pantryPassBenefit is { IsActive: false })
                _tooltip.ShowTooltip();
        }
    }
}
