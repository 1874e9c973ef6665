/*
 * Declares an internal async board view builder. Both parameters are optional, so BuildAsync()
 * builds without the appear animation and with a token that never cancels.
 */
using BB.Features.Dice.Common.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Common.Builders
{
    internal interface IBoardViewBuilder
    {
        Task<IOperationResult<IBoardView>> BuildAsync(
            bool withAppearAnimation = false,
            CancellationToken token = default);
    }
}
