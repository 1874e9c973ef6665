/*
 * Shows the greeting tooltip for a user name in a view context, awaitable and taking a
 * cancellation token.
 */
namespace BB.Features.EditProfile.FirstTimeUserExperience
{
    using System.Threading;
    using BB.Controllers;
    using System.Threading.Tasks;

    public interface IShowNiceToMeetYouTooltipCommand
    {
        Task ExecuteAsync(string userName, IViewContext viewContext, CancellationToken token);
    }
}
