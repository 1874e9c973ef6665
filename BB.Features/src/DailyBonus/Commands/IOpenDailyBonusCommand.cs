/*
 * Opens the daily bonus for a controller from a named source. The flow type defaults to
 * DailyBonusFlow, and checkDailyBonusIsReady defaults to true.
 */
using BB.Controllers;
using BB.Features.DailyBonus.Controllers;
using System.Threading.Tasks;

namespace BB.Features.DailyBonus.Commands
{
  public interface IOpenDailyBonusCommand
  {
    Task ExecuteAsync(
      ControllerBase controller,
      string source,
      string sourceFeatureId = null,
      DailyBonusPopupControllerFlowType flowType = DailyBonusPopupControllerFlowType.DailyBonusFlow,
      bool checkDailyBonusIsReady = true
    );
  }
}
