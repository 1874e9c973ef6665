/*
 * Attaches a FacebookEventListenerController as a child of the controller passed to Initialize.
 * This gives each such controller its own listener for restricted Facebook use, registered in
 * SocialNetworkModule as an Authenticated-scope initializer.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Utils.ControllerInitializer;

namespace BB.Features.SocialNetwork.Facebook
{
  internal class FacebookEventListenerAuthScopeControllerInitializer : IAuthScopeControllerInitializer
  {
    private readonly ICreateControllerCommand _createControllerCommand;

    public FacebookEventListenerAuthScopeControllerInitializer(ICreateControllerCommand createControllerCommand)
    {
      _createControllerCommand = createControllerCommand;
    }

    public void Initialize(ControllerBase controller)
    {
      _createControllerCommand.CreateAndAddController<FacebookEventListenerController>(controller);
    }
  }
}
