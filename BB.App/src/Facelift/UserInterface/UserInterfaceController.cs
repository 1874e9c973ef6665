/*
 * Builds the top-level user interface by creating its child controllers when it is initialized.
 * UserInterfaceConfiguration carries the widgets configuration, which OnInitialize hands to the
 * widgets controller. The widgets, featured and hot air balloon controllers are created in that
 * order with this controller as their parent, and then the social bubble command runs against it.
 * Start, stop and dispose add nothing of their own.
 */
using BB.App.Facelift.UserInterface.Featured;
using BB.App.Facelift.UserInterface.HotAirBalloon;
using BB.App.Facelift.UserInterface.SocialBubble;
using BB.App.Facelift.UserInterface.Widgets;
using BB.Commands;
using BB.Controllers;

namespace BB.App.Facelift.UserInterface
{
    /// <summary>
    /// Holds the settings for the user interface; OnInitialize only reads WidgetsConfiguration from
    /// it.
    /// </summary>
    public class UserInterfaceConfiguration
    {
        public readonly UserInterfaceWidgetsConfiguration WidgetsConfiguration;

        public UserInterfaceConfiguration(UserInterfaceWidgetsConfiguration widgetsConfiguration)
        {
            WidgetsConfiguration = widgetsConfiguration;
        }
    }
    
    internal class UserInterfaceController : ControllerBase
    {
        private readonly UserInterfaceConfiguration _userInterfaceConfiguration;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IInitializeSocialBubbleCommand _initializeSocialBubbleCommand;

        public UserInterfaceController(
            UserInterfaceConfiguration userInterfaceConfiguration,
            ICreateControllerCommand createControllerCommand,
            IInitializeSocialBubbleCommand initializeSocialBubbleCommand
        )
        {
            _userInterfaceConfiguration = userInterfaceConfiguration; 
            _createControllerCommand = createControllerCommand;
            _initializeSocialBubbleCommand = initializeSocialBubbleCommand;
        }

        protected override void OnInitialize()
        {
            // Only the widgets controller gets a configuration; the third argument is passed as
            // null.
            _createControllerCommand.CreateAndAddController<UserInterfaceWidgetsController, UserInterfaceWidgetsConfiguration>(this, _userInterfaceConfiguration.WidgetsConfiguration, null);
        
            _createControllerCommand.CreateAndAddController<FeaturedController>(this);

            _createControllerCommand.CreateAndAddController<HotAirBalloonController>(this);
            
            // Social bubble setup goes through a command given this controller, not through
            // CreateAndAddController.
            _initializeSocialBubbleCommand.Execute(this);
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
