/*
 * Loads one background view for the chef popup from a path resolved by session id. It then hands
 * the view's main-page and kitchen-page parts to two child controllers, and both children draw on
 * the combined view's Content node. Start adds the combined view to this controller's canvas and
 * stop removes it, while dispose releases the view itself.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Kitchen.Background;

namespace BB.Features.Chef.Popup.Main.Background
{
    internal class ChefMainAndKitchenPageBackgroundController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ChefSession _chefSession;
        private readonly ICreateControllerCommand _createControllerCommand;

        private IChefMainAndKitchenPageBackgroundView _background;

        public ChefMainAndKitchenPageBackgroundController(IUiFactory uiFactory, IChefResourcesPathResolver pathResolver, ChefSession chefSession, ICreateControllerCommand createControllerCommand)
        {
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _chefSession = chefSession;
            _createControllerCommand = createControllerCommand;
        }

        protected override void OnInitialize()
        {
            // The view exists only after this call. Start, stop and dispose all use _background,
            // so they depend on OnInitialize having run first.
            _background = _uiFactory.Create<IChefMainAndKitchenPageBackgroundView>(_pathResolver.GetMainPageBackgroundPath(_chefSession.Id));
            // Children are created before the combined view joins the canvas in OnStart. They are
            // given _background.Content as their canvas, not this controller's Canvas, so their
            // visuals live inside the combined view.
            _createControllerCommand.CreateAndAddController<ChefMainPageBackgroundController, IChefMainPageBackgroundView>(this, _background.MainPageBackground, canvas: _background.Content);
            _createControllerCommand.CreateAndAddController<ChefKitchenPageBackgroundController, IChefKitchenPageBackgroundView>(this, _background.KitchenPageBackground, canvas: _background.Content);
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_background);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_background);
        }

        protected override void OnDispose()
        {
            _background.Dispose();
        }
    }
}
