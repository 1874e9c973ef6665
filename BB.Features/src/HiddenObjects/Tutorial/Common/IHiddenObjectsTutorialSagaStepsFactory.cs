/*
 * Builds the saga tutorial's enter step, tied to a cancellation token.
 */
namespace BB.Features.HiddenObjects.Tutorial.Common
{
    using System.Threading;
    using BB.Features.SaveUpGame.Tutorial;

    internal interface IHiddenObjectsTutorialSagaStepsFactory
    {
        ISaveUpTutorialStep CreateEnterStep(CancellationToken token);
    }
}
