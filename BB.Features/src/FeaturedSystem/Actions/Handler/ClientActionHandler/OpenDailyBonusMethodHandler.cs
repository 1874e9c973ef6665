/*
 * Handles OpenDailyBonus by starting the daily bonus command in DailyBonusFlow mode, passing the
 * string "MethodHandler" and true; the action's own data is not used.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    using BB.Controllers;
    using BB.Features.DailyBonus.Commands;
    using BB.Features.DailyBonus.Controllers;
    using BB.Features.FeaturedSystem.Actions.Model;
    using System.Threading.Tasks;

    public class OpenDailyBonusMethodHandler : IClientMethodHandler
    {
        private readonly IOpenDailyBonusCommand _openDailyBonusCommand;

        public OpenDailyBonusMethodHandler(IOpenDailyBonusCommand openDailyBonusCommand)
        {
            _openDailyBonusCommand = openDailyBonusCommand;
        }

        public bool CanHandle(MethodType methodType)
        {
            return MethodType.OpenDailyBonus == methodType;
        }
        
        public Task HandleAsync(ClientMethodAction action, ControllerBase controllerBase, IViewContext viewContext)
        {
            // The command's task is neither awaited nor returned, so this handler completes
            // immediately and its caller does not wait for the daily bonus flow.
            _openDailyBonusCommand.ExecuteAsync(
                controllerBase, "MethodHandler", null, DailyBonusPopupControllerFlowType.DailyBonusFlow, true);
            
            return Task.CompletedTask;
        }
    }
}
