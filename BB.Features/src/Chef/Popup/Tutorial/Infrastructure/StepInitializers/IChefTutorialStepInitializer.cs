/*
 * Initializes a tutorial step asynchronously, takes a cancellation token and reports a bool
 * outcome.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure.StepInitializers
{
    internal interface IChefTutorialStepInitializer
    {
        Task<bool> InitializeAsync(ChefTutorialStepId step, CancellationToken token);
    }
}
