/*
 * After the map loads, this asks the video event reporter to send an incomplete-video event if a
 * video record is still stored. The call is synchronous, so an already completed task is returned.
 */
namespace BB.Features.Video
{
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.Map;

    public class ReportIncompeteVideoPostLoginCommand : IPostMapLoadCommand
    {
        private readonly IVideoEventReporter _videoEventReporter;

        public ReportIncompeteVideoPostLoginCommand(IVideoEventReporter videoEventReporter)
        {
            _videoEventReporter = videoEventReporter;
        }

        public Task ExecuteAsync(ControllerBase controller)
        {
            _videoEventReporter.TryReportIncompleteVideo();

            return Task.CompletedTask;
        }
    }
}
