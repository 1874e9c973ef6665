/*
 * Adds a ChefHelpFriendsButtonController as a child of the given controller when
 * HelpFriendsEnabled is set, passing that controller's view context and the given root node.
 * Otherwise it does nothing. The indication provider checks the same setting.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Bsn.Nfc;
using BB.Features.Chef.Infrastructure;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Bsn
{
  internal class ChefNewFriendsCenterFeatureInitializer : INewFriendsCenterFeatureInitializer
  {
    private readonly ChefSettings _chefSettings;
    private readonly ICreateControllerCommand _createControllerCommand;

    public ChefNewFriendsCenterFeatureInitializer(ChefSettings chefSettings, ICreateControllerCommand createControllerCommand)
    {
      _chefSettings = chefSettings;
      _createControllerCommand = createControllerCommand;
    }

    public void Initialize(ControllerBase controller, ContainerNode rootNode)
    {
      if (_chefSettings.HelpFriendsEnabled)
      {
        _createControllerCommand.CreateAndAddController<ChefHelpFriendsButtonController>(controller, null, controller.ViewContext, rootNode);
      }
    }
  }
}
