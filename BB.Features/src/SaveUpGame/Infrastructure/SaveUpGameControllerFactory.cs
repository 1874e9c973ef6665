/*
 * Picks the save-up controller factory registered under the game type and forwards the creation
 * call to it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;
using Ioc;

namespace BB.Features.SaveUpGame.Infrastructure
{
    /// <summary>
    /// Factory delegates to specific client implementation
    /// </summary>
    class SaveUpGameControllerFactory : ISaveUpGameControllerFactory
    {
        private readonly IContainer _container;

        public SaveUpGameControllerFactory(IContainer container)
        {
            _container = container;
        }

        public Task<IOperationResult<ControllerWithResultBase<SaveUpControllerResult>>> CreateAsync(SaveUpGameType type, SaveUpData data, SaveUpGameSource source, IViewContext viewContext, CancellationToken cancellationToken)
        {


            ISaveUpControllerFactory controllerFactory;

            try
            {
                // The keyed lookup uses the SaveUpGameType value itself as the key, so each game
                // type needs its own registration.
                controllerFactory = _container.ResolveKeyed<ISaveUpControllerFactory>(type);
            }
            catch when (cancellationToken.IsCancellationRequested)
            {
                // An OperationResult made with no arguments is returned for the cancelled case
                // instead of a controller.
                return Task.FromResult((IOperationResult<ControllerWithResultBase<SaveUpControllerResult>>) new OperationResult<ControllerWithResultBase<SaveUpControllerResult>>());
            }

            // The chosen factory receives every argument except the type, including the same
            // cancellation token.
            return controllerFactory.CreateAsync(data, source, viewContext, cancellationToken);
        }
    }
}
