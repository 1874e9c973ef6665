/*
 * Builds the regular header view from a resource path resolved for this chef and the Regular
 * header type. It sets the secret badge, turns on the dynamic effects stored beside the resource,
 * and creates two child controllers for the main and kitchen parts. Each child is bound to one of
 * the view's sub-components and draws into the view's content. The view is put on the canvas only
 * while this controller is started, and it is disposed with the controller.
 */
using BB.Assets;
using BB.Assets.Components;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Main.Headers.Regular.Main;
using ContentSystem;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Headers.Regular
{
    internal class ChefRegularHeaderController : ControllerBase
    {
        private readonly ChefSession _chefSession;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IChefResourcesPathResolver _resourcesPathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly IDynamicEffectsService _dynamicEffectsService;

        private IChefRegularHeaderView _headerView;

        public ChefRegularHeaderController(
            ChefSession chefSession,
            ICreateControllerCommand createControllerCommand,
            IChefResourcesPathResolver resourcesPathResolver,
            IUiFactory uiFactory,
            IDynamicEffectsService dynamicEffectsService)
        {
            _chefSession = chefSession;
            _createControllerCommand = createControllerCommand;
            _resourcesPathResolver = resourcesPathResolver;
            _uiFactory = uiFactory;
            _dynamicEffectsService = dynamicEffectsService;
        }

        protected override void OnInitialize()
        {
            var headerPath = _resourcesPathResolver.GetHeaderPath(_chefSession.Id, ChefHeaderType.Regular);
            _headerView = _uiFactory.Create<IChefRegularHeaderView>(headerPath, true);
            // The badge shows only when the most recently unlocked category is secret.
            _headerView.SetBadgeVisibility(_chefSession.Restaurant.LatestUnlockedCategory.IsSecret);
            // Effects are looked up in the folder that contains the header resource, not at the
            // resource path itself.
            _dynamicEffectsService.ActivateDynamicEffects(_headerView.Content, PathUtils.GetFolderPath(headerPath));

            // The children are created during initialize and receive the view's sub-components, so
            // they exist before OnStart attaches the view to the canvas.
            _createControllerCommand.CreateAndAddController<ChefRegularMainHeaderController, IChefRegularHeaderMainComponent>(this, _headerView.MainHeaderView, canvas: _headerView.Content);
            _createControllerCommand.CreateAndAddController<Popup.Kitchen.Headers.Regular.ChefRegularKitchenHeaderController, Popup.Kitchen.Headers.Regular.IChefRegularHeaderKitchenComponent>(this, _headerView.KitchenHeaderView, canvas: _headerView.Content);
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_headerView);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_headerView);
        }

        protected override void OnDispose()
        {
            // The view is created in OnInitialize and owned by this controller, so it is released
            // here rather than in OnStop.
            _headerView.Dispose();
        }
    }
}
