/*
 * Opens the options screen on its notifications tab: it first marks the shared options context as
 * needing settings opened at that tab, then runs the open-options command for the given
 * controller. The flags are set before the command runs so they are already in place when it
 * starts.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Facelift.UserInterface.Options;

namespace BB.App.Facelift.UserInterface.Options
{
    public class FaceliftNotificationSettingsLauncher : IFaceliftNotificationSettingsLauncher
    {
        private readonly IOpenOptionsCommand _openOptionsCommand;
        private readonly IFaceliftOptionsContext _optionsContext;

        public FaceliftNotificationSettingsLauncher(IOpenOptionsCommand openOptionsCommand,
            IFaceliftOptionsContext optionsContext)
        {
            _openOptionsCommand = openOptionsCommand;
            _optionsContext = optionsContext;
        }

        public Task OpenAsync(ControllerBase controller, CancellationToken token)
        {
            _optionsContext.OpenNotificationsSettings();
            return _openOptionsCommand.ExecuteAsync(controller, token);
        }
    }
}
