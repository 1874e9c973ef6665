/*
 * Relays clicks from a scene button node as a TooltipClicked event and switches that button
 * between its named visual states.
 */
using System;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget.Views
{
    internal class LightningJackpotWidgetTooltipButtonComponent : ILightningJackpotWidgetTooltipButtonComponent
    {
        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check even with no
        /// subscribers.
        /// </summary>
        public event Action TooltipClicked = () => { };

        private readonly AbstractButtonNode _tooltipButton;

        public LightningJackpotWidgetTooltipButtonComponent(AbstractButtonNode tooltipButton)
        {
            _tooltipButton = tooltipButton;
            _tooltipButton.Clicked += () => TooltipClicked();
        }

        public void ShowTooltipButton()
        {
            _tooltipButton.ToState("show");
        }

        public void DisableTooltipButton()
        {
            _tooltipButton.ToState("up2");
        }
    }
}
