/*
 * Declares the jackpot widget's tooltip button, which can be shown or disabled and raises
 * TooltipClicked.
 */
using System;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget.Views
{
  public interface ILightningJackpotWidgetTooltipButtonComponent
  {
    event Action TooltipClicked;

    void ShowTooltipButton();

    void DisableTooltipButton();
  }
}
