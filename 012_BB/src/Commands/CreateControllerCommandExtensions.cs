using System.Threading.Tasks;
using BB.Controllers;
using Core;
using Ioc;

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
    }
}
