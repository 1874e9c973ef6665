/*
 * Turns out-of-credits parameters into handling parameters, given a view context and a
 * cancellation token.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Credits.OutOfCredits
{
    internal interface IGetOutOfCreditsParamsCommand
    {
        Task<OutOfCreditsHandlingParams> ExecuteAsync(OutOfCreditsParams parameters, IViewContext viewContext, CancellationToken token);
    }
}
