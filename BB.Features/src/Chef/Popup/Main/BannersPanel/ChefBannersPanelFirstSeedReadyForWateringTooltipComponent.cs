/*
 * Controls the first-seed watering tooltip on the banners panel through named states of a control
 * holder, and re-raises clicks on its button as GardenTooltipButtonClicked. Two flags hold its
 * state: _isActive follows Show and Hide calls, while _isShown follows the promo slider's "shown"
 * and "hidden" events. A hook on the input manager sees every propagating touch. A touch outside
 * the button while both flags are set moves the tooltip to "hide_temp". Dispose detaches only that
 * input hook.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    public class ChefBannersPanelFirstSeedReadyForWateringTooltipComponent : IChefBannersPanelFirstSeedReadyForWateringTooltipComponent
    {
        /// <summary>
        /// It starts as an empty delegate, so it can be raised without a null check even when
        /// nothing subscribed.
        /// </summary>
        public event Action GardenTooltipButtonClicked = () => { };
        
        private readonly InputManager _inputManager;
        private readonly IControlComponentHolder _tooltipStates;
        private readonly AbstractButtonNode _tooltipButtonNode;
        private bool _isActive;
        private bool _isShown;

        public ChefBannersPanelFirstSeedReadyForWateringTooltipComponent(ContainerNode rootNode, InputManager inputManager)
        {
            _inputManager = inputManager;
            _tooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("first_seed_tooltip");
            _tooltipButtonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_garden_tooltip");

            var promoSlider = rootNode.FindByIdAndVerify<ContainerNode>("promo_button_slider");
            // _isShown tracks the slider's own shown and hidden events, not the Show and Hide
            // calls of this class.
            promoSlider.AddEventHandler("shown", e => { OnTooltipAppear(); });
            promoSlider.AddEventHandler("hidden", e => { OnTooltipDisappear(); });

            _tooltipButtonNode.Clicked += () => { GardenTooltipButtonClicked(); };

            _inputManager.PropagatingEvent += OnPropagatingEvent;
        }

        public void Show()
        {
            // The guard makes repeated Show calls no-ops, so the "show" transition is not replayed
            // while already active.
            if (!_isActive)
            {
                _isActive = true;
                _tooltipStates.ToState("show");
            }
        }

        public void Hide()
        {
            if (_isActive)
            {
                _isActive = false;
                _tooltipStates.ToState("hide");
            }
        }

        public void Dispose()
        {
            // Only the input manager hook is removed; the slider and button handlers stay attached
            // to their nodes.
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
        }

        private void OnTooltipAppear()
        {
            _isShown = true;
        }

        private void OnTooltipDisappear()
        {
            _isShown = false;
        }

        private void OnPropagatingEvent(Event e)
        {
            if (e is TouchEvent te)
            {
                bool isInWidget = _tooltipButtonNode.IsInPoint(te.Touch.Location);

                if (!isInWidget && _isShown && _isActive)
                {
                    // "hide_temp" leaves _isActive true. A later Show is therefore still a no-op
                    // until Hide is called, and further outside touches keep re-sending
                    // "hide_temp" while the slider reports it shown.
                    _tooltipStates.ToState("hide_temp");
                }
            }
        }
    }
}
