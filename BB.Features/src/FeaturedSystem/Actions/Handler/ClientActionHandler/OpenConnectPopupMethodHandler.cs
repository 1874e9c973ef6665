/*
 * Handles OpenConnectPopup by creating a LinkModePopupController as a child of the source
 * controller. The new controller receives login parameters built from the feature id of the
 * component that raised the action.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.Communication.Authentication;
    using BB.Features.FeaturedSystem.Actions.Model;
    using BB.Features.Login;
    using System.Threading.Tasks;

    public class OpenConnectPopupMethodHandler : IClientMethodHandler
    {
        private readonly ICreateControllerCommand _createControllerCommand;

        public OpenConnectPopupMethodHandler(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public bool CanHandle(MethodType methodType)
        {
            return MethodType.OpenConnectPopup == methodType;
        }
        
        public Task HandleAsync(ClientMethodAction action, ControllerBase controllerBase, IViewContext viewContext)
        {
            // Login data is built from the action's feature id through the featured-system factory
            // method on LoginData.
            LoginData loginData = LoginData.CreateFeaturedSystem(action.ComponentModel.FeatureId);
            
            // The task returned is the creation call's own, so awaiting this handler waits for the
            // controller creation to finish.
            return _createControllerCommand.CreateAndAddControllerAsync<LinkModePopupController, 
                LoginModePopupControllerParameters, Monosyne.Unit>(controllerBase, 
                new LoginModePopupControllerParameters(loginData), null, null, viewContext);
        }
    }
}
