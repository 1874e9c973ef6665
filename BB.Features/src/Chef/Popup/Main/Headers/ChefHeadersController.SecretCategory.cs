/*
 * Extends the two-type chef headers controller with a third kind of header. When HeaderType is
 * SecretCategory it creates a TSecretCategoryController in the placeholder provider's
 * secret-category placeholder; in every other case it defers to the base class's choice of header.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders;
using Core;

namespace BB.Features.Chef.Popup.Main.Headers
{
    internal class ChefHeadersController<TRegularController, TSecretCategoryController, TCookOffChallengeHeaderController>
        : ChefHeadersController<TRegularController, TCookOffChallengeHeaderController>
        where TRegularController : ControllerBase
        where TSecretCategoryController : ControllerBase
        where TCookOffChallengeHeaderController : ControllerBase
    {
        private readonly IChefMainPagePlaceholderProvider _placeholderProvider;

        public ChefHeadersController(
            ChefSession session,
            ChefEventAggregator eventAggregator,
            IChefMainPagePlaceholderProvider placeholderProvider,
            ICreateControllerCommand createControllerCommand)
            : base(session, eventAggregator, placeholderProvider, createControllerCommand)
        {
            _placeholderProvider = placeholderProvider;
        }

        /// <summary>
        /// Synchronous path: the new controller becomes CurrentHeaderController, and the early
        /// return keeps the base from also creating a header.
        /// </summary>
        protected override void CreateAndAddHeaderController()
        {
            if (HeaderType == ChefHeaderType.SecretCategory)
            {
                CurrentHeaderController = this.CreateAndAddController<TSecretCategoryController>(
                    _placeholderProvider.SecretCategoryHeaderPlaceholder);

                return;
            }

            base.CreateAndAddHeaderController();
        }

        /// <summary>
        /// Asynchronous twin of the method above. Both check the same header type, so either path
        /// yields the same kind of controller.
        /// </summary>
        protected override Task<OperationResult<ControllerBase>> CreateHeaderControllerAsync()
        {
            if (HeaderType == ChefHeaderType.SecretCategory)
            {
                return this.CreateControllerAsync<TSecretCategoryController>(_placeholderProvider.SecretCategoryHeaderPlaceholder);
            }

            return base.CreateHeaderControllerAsync();
        }
    }
}
