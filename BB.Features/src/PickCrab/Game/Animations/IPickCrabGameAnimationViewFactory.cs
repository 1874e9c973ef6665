/*
 * Takes reward-animation view models and a progress-symbol view count for a theme, and returns a
 * view-model array inside an operation result.
 */
using Core;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.PickCrab.Game.Animations
{
    internal interface IPickCrabGameAnimationViewFactory
    {
        Task<IOperationResult<PickCrabGameRewardsAnimationViewModel[]>> CreateGameRewardsViewModelsAsync(string themeName, PickCrabGameRewardsAnimationViewModel[] viewModels, int progressSymbolsViewsCount, CancellationToken token);
    }
}
