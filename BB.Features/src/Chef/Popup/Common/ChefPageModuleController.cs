/*
 * Builds one chef page from Parameters: it creates a container for the page, asks the factory for
 * that page's controller inside that container, and adds the controller as a child. It turns off
 * its base's back handling and leaves that to the child page controller. On dispose it removes the
 * child before disposing the container.
 */
using BB.Controllers;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.Chef.Popup.Infrastructure;
using Core.Utils;
using Ioc;

namespace BB.Features.Chef.Popup.Common
{
    internal class ChefPageModuleController : ChefPageControllerBase
    {
        private readonly Parameters _parameters;
        private readonly IChefPageScopedControllerFactory _pageControllerFactory;
        private readonly IChefPageContainerFactory _pageContainerFactory;
        private IContainer _pageContainer;
        private ChefPageControllerBase _pageController;

        public ChefPageModuleController(Parameters parameters,
            IChefPageScopedControllerFactory pageControllerFactory,
            IChefPageContainerFactory pageContainerFactory,
            NavigationStack navigationStack,
            IChefNavigationHolder navigationHolder) : base(navigationStack, navigationHolder)
        {
            _parameters = parameters;
            _pageControllerFactory = pageControllerFactory;
            _pageContainerFactory = pageContainerFactory;
        }

        /// <summary>
        /// Delegates to the child controller, so this is only usable after OnInitialize has created
        /// it.
        /// </summary>
        public override IChefPage Page => _pageController.Page;

        protected override void OnInitialize()
        {
            // The container has to exist first, because the controller factory is given it.
            _pageContainer = _pageContainerFactory.Create(_parameters.Page);
            _pageController = _pageControllerFactory.Create(_parameters.Page, _pageContainer, ViewContext, _parameters.PageParameters);
            AddController(_pageController);
        }

        protected override void OnStart()
        {
            //We don't handle Back actions here because of specific event system
        }

        protected override void OnStop()
        {
            //We don't handle Back actions here because of specific event system
        }

        protected override void OnDispose()
        {
            // The child is removed before its container is disposed, so the controller is gone
            // before the container it was built in.
            RemoveController(_pageController, true);
            _pageContainer.Dispose();
        }

        /// <summary>
        /// Left empty: RegisterBackAction is overridden below to register nothing, so the base
        /// never calls this.
        /// </summary>
        protected override void GetBack()
        {
        }

        protected override void RegisterBackAction()
        {
            //We don't handle Back actions here because of specific event system
        }

        public class Parameters
        {
            public readonly ChefPage Page;
            public readonly ChefPageParametersBase PageParameters;

            public Parameters(ChefPage page, ChefPageParametersBase pageParameters)
            {
                Page = page;
                PageParameters = pageParameters;
            }
        }

    }
}
