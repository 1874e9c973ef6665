using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Feed.Model;

namespace BB.Features.Feed
{
    public interface IFeedpostSharingCommand
    {
        Task<bool> ExecuteAsync(ControllerBase controller, FeedpostModel feedpost);
        /// <summary>
        /// The factory receives a string and builds the post from it; the image stream is passed
        /// alongside.
        /// </summary>
        Task<bool> ExecuteAsync(ControllerBase controller, System.Func<string, FeedpostModel> feedpostFactory, System.IO.Stream imageStream);
    }
}
