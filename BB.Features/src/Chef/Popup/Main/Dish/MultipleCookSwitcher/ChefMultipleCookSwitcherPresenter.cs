/*
 * Connects the multiple-cook switch component to the cooking flow and to the session. SetupView
 * creates the component from the view and publishes it to the cooking-flow data holder. Start and
 * Stop attach and detach the handler that mirrors the switch into IsMultipleCookTurnOn, and Setup
 * prepares the switch for one dish. Dispose detaches everything and clears the holder's reference.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Dish.MultipleCookSwitcher
{
    internal class ChefMultipleCookSwitcherPresenter : IChefMultipleCookSwitcherPresenter
    {
        private readonly Func<ContainerNode, IChefMultipleCookSwitcherComponent> _componentFactory;
        private readonly IChefCookingFlowDataHolder _cookingFlowDataHolder;
        private readonly IChefSendTooltipImpressionCommand _tooltipImpressionCommand;
        private readonly ChefSession _chefSession;
        private IChefMultipleCookSwitcherComponent _component;

        public ChefMultipleCookSwitcherPresenter(
            Func<ContainerNode, IChefMultipleCookSwitcherComponent> componentFactory,
            IChefCookingFlowDataHolder cookingFlowDataHolder,
            IChefSendTooltipImpressionCommand tooltipImpressionCommand,
            ChefSession chefSession
        )
        {
            _componentFactory = componentFactory;
            _cookingFlowDataHolder = cookingFlowDataHolder;
            _tooltipImpressionCommand = tooltipImpressionCommand;
            _chefSession = chefSession;
        }

        /// <summary>
        /// Mirrors the last value raised by the component, but only between Start and Stop. Because
        /// Setup calls Reset, which raises false, it reads false after each Setup while subscribed.
        /// </summary>
        public bool IsMultipleCookTurnOn { get; private set; }

        public void SetupView(ContainerNode view)
        {
            _component = _componentFactory(view);
            _cookingFlowDataHolder.DishMultipleCookSwitcherAnimator = _component;
        }

        public void Start()
        {
            _component.ValueChanged += OnValueChanged;
        }

        public void Stop()
        {
            _component.ValueChanged -= OnValueChanged;
        }

        public void Setup(DishModel dish)
        {
            _component.Reset();
            if (dish.IsMultipleCookAvailable)
            {
                // When the session's restaurant asks for it, the tooltip is shown, an impression
                // is sent under 'cook_multiple_times_impression' and the restaurant is marked as
                // having shown it.
                if (_chefSession.Restaurant.ShouldShowMultipleCookTooltip)
                {
                    _component.ShowTooltip();
                    _tooltipImpressionCommand.Execute("cook_multiple_times_impression");
                    _chefSession.Restaurant.MultipleCookTooltipShown = true;
                }

                _component.Show();
            }
            else
            {
                _component.Hide();
            }
        }

        public void Hide()
        {
            _component.Hide();
        }

        public void Dispose()
        {
            // The null check covers disposal when SetupView never ran.
            if (_component != null)
            {
                _component.ValueChanged -= OnValueChanged;
                _component.Dispose();
            }

            _cookingFlowDataHolder.DishMultipleCookSwitcherAnimator = null;
        }

        private void OnValueChanged(bool isActive)
        {
            IsMultipleCookTurnOn = isActive;
        }
    }
}
