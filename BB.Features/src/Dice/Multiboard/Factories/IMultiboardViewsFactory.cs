/*
 * Declares creation of the themed fly item for a completed lap. It is returned as a dice animation
 * view inside an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Common.Views;
using Core;

namespace BB.Features.Dice.Multiboard.Factories
{
    internal interface IMultiboardViewsFactory
    {
        Task<IOperationResult<IDiceAnimView>> CreateCompleteLapFlyItemAsync(string themeName, CancellationToken token);
    }
}
