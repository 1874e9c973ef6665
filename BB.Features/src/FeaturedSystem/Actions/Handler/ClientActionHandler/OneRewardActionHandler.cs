/*
 * Handles OpenOneRewardWidget by forwarding the view context, the controller's stop token and the
 * raw JSON parameters to the widget command, whose task is returned for callers to await.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.FeaturedSystem.Actions.Model;
    using BB.Features.OneReward;

    public class OneRewardActionHandler : IClientMethodHandler
    {
        private readonly IOpenOneRewardWidgetCommand _openOneRewardWidgetCommand;

        public OneRewardActionHandler(IOpenOneRewardWidgetCommand openOneRewardWidgetCommand)
        {
            _openOneRewardWidgetCommand = openOneRewardWidgetCommand;
        }

        public bool CanHandle(MethodType methodType)
        {
            return methodType == MethodType.OpenOneRewardWidget;
        }

        public Task HandleAsync(ClientMethodAction action, ControllerBase controllerBase, IViewContext viewContext)
        {
            // The parameters string is not parsed here; interpreting it is left entirely to the
            // widget command.
            return _openOneRewardWidgetCommand.OpenWidgetAsync(viewContext, controllerBase.StopToken,
                                                               action.MethodData.ParamsJson);
        }
    }
}
