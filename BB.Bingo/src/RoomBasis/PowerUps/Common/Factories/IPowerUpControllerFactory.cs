/*
 * Declares asynchronous, cancellable creation of a power-up controller from its parameters, a
 * canvas node and a view context, with the result wrapped in an operation result.
 */
namespace BB.Bingo.RoomBasis.PowerUps.Common.Factories {
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Controllers;

    using Core;

    using Monosyne.Scene.V3;

    internal interface IPowerUpControllerFactory {
        Task<IOperationResult<PowerUpControllerBase>> CreateAsync(PowerUpControllerParameters parameters, ContainerNode canvas, IViewContext viewContext, CancellationToken token);
    }
}
