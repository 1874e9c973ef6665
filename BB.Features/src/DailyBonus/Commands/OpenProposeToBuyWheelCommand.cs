/*
 * Opens the daily bonus popup in the propose-to-buy-wheel flow, with this class name as the source
 * and the readiness check turned off; since this is not the regular flow, the BlitzyFortune
 * redirect never applies.
 */
using BB.Controllers;
using BB.Features.DailyBonus.Controllers;
using System.Threading.Tasks;

namespace BB.Features.DailyBonus.Commands
{
    public class OpenProposeToBuyWheelCommand : IOpenProposeToBuyWheelCommand
    {
        private readonly IOpenDailyBonusCommand _openDailyBonusCommand;

        public OpenProposeToBuyWheelCommand(IOpenDailyBonusCommand openDailyBonusCommand)
        {
            _openDailyBonusCommand = openDailyBonusCommand;
        }

        public Task ExecuteAsync(ControllerBase controller, string sourceFeatureId)
        {
            return _openDailyBonusCommand.ExecuteAsync(controller, nameof(OpenProposeToBuyWheelCommand), sourceFeatureId, DailyBonusPopupControllerFlowType.ProposeToBuyWheelFlow, checkDailyBonusIsReady: false);
        }
    }
}
