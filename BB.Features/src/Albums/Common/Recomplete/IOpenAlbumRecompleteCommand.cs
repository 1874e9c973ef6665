/*
 * Runs the recomplete flow from a controller for a credits amount, given an awaitable reset
 * function, and returns a RecompleteResult inside an OperationResult.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Albums.Common.Recomplete
{
    internal interface IOpenAlbumRecompleteCommand
    {
        Task<OperationResult<RecompleteResult>> ExecuteAsync(ControllerBase controller, Func<Task> resetFunc, int creditsAmount);
    }
}
