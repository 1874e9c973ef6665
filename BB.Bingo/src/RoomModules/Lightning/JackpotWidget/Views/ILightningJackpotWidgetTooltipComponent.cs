/*
 * Declares the jackpot widget tooltip, which is shown and hidden asynchronously and sets an
 * eligible, not-eligible or locked text. The last two take a minimum mode.
 */
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Lightning.JackpotWidget.Views
{
  public interface ILightningJackpotWidgetTooltipComponent
  {
    Task ShowTooltipAsync();

    Task HideTooltipAsync();

    void ShowJackpotNotEligibleText(int minMode);

    void ShowJackpotEligibleText();

    void ShowJackpotLockedText(int minMode);
  }
}
