/*
 * One tutorial step with an id, run asynchronously against the shared tutorial context to produce
 * a step result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;

namespace BB.Features.Chef.Popup.Tutorial
{
    internal interface IChefTutorialStep
    {
        ChefTutorialStepId Id { get; }

        Task<ChefTutorialStepResult> RunAsync(IChefTutorialContext context, CancellationToken token);
    }
}
