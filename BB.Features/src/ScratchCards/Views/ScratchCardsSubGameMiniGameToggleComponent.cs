/*
 * Wraps the flash-scratch toggle and its tooltip. Turning the toggle off shows the tooltip and
 * turning it on hides it, and every change then raises FlashToggleChanged with the new checked
 * value. The _isTooltipShown flag makes show and hide send a state only when the visible state
 * actually changes. DisableToggle locks the toggle and hides the tooltip.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.ScratchCards.Views
{
    internal class ScratchCardsSubGameMiniGameToggleComponent : IScratchCardsSubGameMiniGameToggleComponent
    {
        private readonly WidgetNode _flashToggleNode;
        private readonly IControlComponentHolder _tooltipStates;

        /// <summary>
        /// Starts false, so the first HideTooltip call sends nothing until ShowTooltip has run.
        /// </summary>
        private bool _isTooltipShown;

        public event Action<bool> FlashToggleChanged = a => { };

        public ScratchCardsSubGameMiniGameToggleComponent(ContainerNode rootNode)
        {
            // FindByIdAndVerify is used for both nodes in this constructor, so neither is
            // null-checked afterward.
            _flashToggleNode = rootNode.FindByIdAndVerify<WidgetNode>("toggle_flash_scratch");
            _flashToggleNode.StateChanged += OnFlashToggleChanged;
            
            _tooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip_switcher");
            _isTooltipShown = false;
        }

        public bool IsFlashScratch => _flashToggleNode.Checked;
        public void ConfigureToggle(bool isFlashScratch = false)
        {
            _flashToggleNode.Checked = isFlashScratch;
        }

        public void DisableToggle()
        {
            _flashToggleNode.Disabled = true;
            HideTooltip();
        }
        
        public void ShowTooltip()
        {
            if (!_isTooltipShown)
            {
                _tooltipStates.ToState("show_tooltip");
                _isTooltipShown = true;
            }
        }

        /// <summary>
        /// The int argument is ignored; the handler reads Checked directly, so the tooltip and the
        /// event always follow the toggle's current value.
        /// </summary>
        private void OnFlashToggleChanged(int value)
        {
            if (IsFlashScratch)
            {
                HideTooltip();
            }
            else
            {
                ShowTooltip();
            }
            FlashToggleChanged(IsFlashScratch);
        }

        private void HideTooltip()
        {
            if (_isTooltipShown)
            {
                _tooltipStates.ToState("hide_tooltip");
                _isTooltipShown = false;
            }
        }
    }
}
