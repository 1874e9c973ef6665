/*
 * Handles OpenSystemApplicationSettings by asking the system settings service to open the
 * application's settings, ignoring the action's data and the view context.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    using BB.Controllers;
    using BB.Environment;
    using BB.Features.FeaturedSystem.Actions.Model;
    using System.Threading.Tasks;

    public class OpenSystemApplicationSettingsMethodHandler : IClientMethodHandler
    {
        private readonly ISystemSettings _systemSettings;

        public OpenSystemApplicationSettingsMethodHandler(ISystemSettings systemSettings)
        {
            _systemSettings = systemSettings;
        }

        public bool CanHandle(MethodType methodType)
        {
            return MethodType.OpenSystemApplicationSettings == methodType;
        }

        public Task HandleAsync(ClientMethodAction action, ControllerBase controllerBase, IViewContext viewContext)
        {
            // The call is made synchronously, and a completed task is returned straight after it.
            _systemSettings.OpenApplicationSettings();
            return Task.CompletedTask;
        }
    }
}
