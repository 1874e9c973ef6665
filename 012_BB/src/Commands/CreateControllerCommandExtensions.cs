using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Commands
{
    /// <summary>
    /// The call forms the bingo room's controllers use for <see cref="ICreateControllerCommand"/>
    /// under other parameter names.
    /// </summary>
    public static class CreateControllerCommandExtensions
    {
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, TParameters parameters,
            Action<TController> initController, CancellationToken stopToken) where TController : ControllerWithResultBase<TResult>
            => command.CreateAndAddControllerAsync<TController, TParameters, TResult>(thisController, parameters, initController, cancellationToken: stopToken);
    }
}
