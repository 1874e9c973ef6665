/*
 * Shows the secret-category unlock animation as a controller that completes when playback ends.
 * OnInitialize creates the view from a per-chef path. OnStart adds the view to the canvas, awaits
 * its animation and completes with Unit.Nothing. OnStop detaches the view and OnDispose disposes
 * it, so OnInitialize must run before any of them.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.CookingFlow.SecretCategory.UnlockAnimation
{
    internal class ChefSecretCategoryUnlockAnimationController : ControllerWithResultBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;
        private IChefSecretCategoryUnlockAnimationView _view;

        public ChefSecretCategoryUnlockAnimationController(IUiFactory uiFactory,
            IChefResourcesPathResolver chefResourcesPathResolver, ChefSession chefSession)
        {
            _uiFactory = uiFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
        }

        protected override void OnInitialize()
        {
            // The asset path is resolved from the chef session id, so each chef can supply its own
            // animation.
            string path = _chefResourcesPathResolver.GetSecretCategoryUnlockAnimationPath(_chefSession.Id);
            _view = _uiFactory.Create<IChefSecretCategoryUnlockAnimationView>(path);
        }

        protected override async void OnStart()
        {
            Canvas.AddChild(_view);

            await _view.PlayAsync();

            // Completion comes only after the animation task finishes; there is no user input to
            // wait for.
            Complete(Unit.Nothing);
        }

        protected override void OnStop() => Canvas.RemoveChild(_view);

        protected override void OnDispose() => _view.Dispose();
    }
}
