/*
 * Controller that shows the garden seeds unlocked popup. OnInitialize creates the popup from a
 * per-chef path and sets it up for the restaurant's latest unlocked category. OnStart adds it to
 * the canvas and completes with Unit.Nothing once the show animation finishes. OnStop detaches it
 * and OnDispose disposes it.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SeedsUnlocked
{
    internal class GardenSeedsUnlockedPopupController : ControllerWithResultBase
    {
        private readonly IChefResourcesPathResolver _resourcesPathResolver;
        private readonly ChefSession _chefSession;
        private readonly IUiFactory _uiFactory;

        private IChefGardenSeedsUnlockedPopup _popup;

        public GardenSeedsUnlockedPopupController(IChefResourcesPathResolver resourcesPathResolver,
            ChefSession chefSession, IUiFactory uiFactory)
        {
            _resourcesPathResolver = resourcesPathResolver;
            _chefSession = chefSession;
            _uiFactory = uiFactory;
        }

        protected override void OnInitialize()
        {
            string uiPath = _resourcesPathResolver.GetGardenSeedsUnlockedPopupPath(_chefSession.Id);
            _popup = _uiFactory.Create<IChefGardenSeedsUnlockedPopup>(uiPath);
            // The category is set during initialization, so the right category state is in place
            // before the popup is added to the canvas.
            _popup.SetupView(_chefSession.Restaurant.LatestUnlockedCategory.OrderId);
        }

        protected override async void OnStart()
        {
            Canvas.AddChild(_popup);

            await _popup.ShowAsync();

            // Completion follows the show animation directly, without waiting for user input.
            Complete(Unit.Nothing);
        }

        protected override void OnStop() => Canvas.RemoveChild(_popup);

        protected override void OnDispose() => _popup.Dispose();
    }
}
