/*
 * Runs the initial profile setup flow against a controller, with a cancellation token.
 */
namespace BB.Features.EditProfile.FirstTimeUserExperience
{
    using System.Threading;
    using BB.Controllers;
    using System.Threading.Tasks;

    public interface ISetInitialProfileFlowCommand
    {
        Task ExecuteAsync(ControllerBase controller, CancellationToken token);
    }
}
