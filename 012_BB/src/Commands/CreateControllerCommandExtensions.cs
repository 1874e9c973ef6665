using System.Threading.Tasks;
using BB.Controllers;
using Core;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Commands
{
    /// <summary>
    /// Call forms of ICreateControllerCommand that some features use: the child's view context
    /// named childContext (joker) or childViewContext (pick crab).
    /// </summary>
    public static class CreateControllerCommandExtensions
    {
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, TParameters parameters,
            IViewContext childContext = null, IViewContext childViewContext = null, IContainer container = null)
            where TController : ControllerWithResultBase<TResult>
        {
            return command.CreateAndAddControllerAsync<TController, TParameters, TResult>(thisController, parameters,
                viewContext: childContext ?? childViewContext, container: container);
        }

        /// <summary>
        /// The hidden objects tutorials' form: the node the child's view goes into named container
        /// or attachPoint (the canvas).
        /// </summary>
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, TParameters parameters,
            ContainerNode container = null, ContainerNode attachPoint = null, IViewContext viewContext = null)
            where TController : ControllerWithResultBase<TResult>
        {
            return command.CreateAndAddControllerAsync<TController, TParameters, TResult>(thisController, parameters,
                viewContext: viewContext, canvas: container ?? attachPoint);
        }
    }
}
