/*
 * Handles OpenSystemUpdateSettings by asking the system settings service to open the update
 * settings; the action and view context are not used.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Environment;
    using BB.Features.FeaturedSystem.Actions.Model;

    public sealed class OpenSystemUpdateSettingsMethodHandler : IClientMethodHandler
    {
        private readonly ISystemSettings _systemSettings;

        public OpenSystemUpdateSettingsMethodHandler(ISystemSettings systemSettings)
        {
            _systemSettings = systemSettings;
        }

        public bool CanHandle(MethodType methodType)
        {
            return methodType == MethodType.OpenSystemUpdateSettings;
        }

        public Task HandleAsync(ClientMethodAction action, ControllerBase controllerBase, IViewContext viewContext)
        {
            // Returns a completed task right after the call, so nothing here waits on the settings
            // screen.
            _systemSettings.OpenUpdateSettings();
            return Task.CompletedTask;
        }
    }
}
