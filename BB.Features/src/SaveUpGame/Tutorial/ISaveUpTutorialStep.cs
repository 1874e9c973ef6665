/*
 * One tutorial step that runs asynchronously with a cancellation token and returns whether to
 * cancel, continue or skip.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.SaveUpGame.Tutorial;

public interface ISaveUpTutorialStep
{
    Task<SaveUpTutorialStepResult> ExecuteAsync(CancellationToken cancellationToken);
}
