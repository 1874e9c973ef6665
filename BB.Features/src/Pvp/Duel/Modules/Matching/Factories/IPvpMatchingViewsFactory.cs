/*
 * Builds the matching view asynchronously, wraps it in an IOperationResult, and can be cancelled
 * by token.
 */
namespace BB.Features.Pvp.Duel.Modules.Matching.Factories
{
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Features.Pvp.Core.Communication.Models;
    using BB.Features.Pvp.Duel.Modules.Matching.Views;

    using global::Core;

    /// <summary>
    /// Creates the matching screen for the given multiplier.
    /// </summary>
    internal interface IPvpMatchingViewsFactory
    {
        /// <summary>
        /// Unlike the theme-based duel view factories, this takes no theme name; the multiplier
        /// model is its only input.
        /// </summary>
        Task<IOperationResult<IPvpMatchingView>> CreateMatchingViewAsync(
            PvpMultiplierModel multiplier,
            CancellationToken token);
    }
}
