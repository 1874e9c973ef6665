/*
 * A post-login step that creates an AppsFlyerConversionInfoSenderController and adds it under the
 * controller it is given. It does this synchronously and returns a task that has already
 * completed.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Login;

namespace BB.Features.Analytics.AppsFlyer
{
    class AddAppsFlyerControllersPostLoginCommand : IPostLoginCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public AddAppsFlyerControllersPostLoginCommand(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public Task ExecuteAsync(ControllerBase controller)
        {
            _createControllerCommand.CreateAndAddController<AppsFlyerConversionInfoSenderController>(controller);
            return Task.CompletedTask;
        }
    }
}
