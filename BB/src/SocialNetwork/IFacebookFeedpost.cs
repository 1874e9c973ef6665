/*
 * Posts to a Facebook wall or to open graph, each with a bool result. It also uploads a picture
 * stream and returns a string.
 */
using System.IO;
using System.Threading.Tasks;

namespace BB.SocialNetwork
{
    public interface IFacebookFeedpost
    {
        Task<bool> PostToWallAsync(PostToWallMessage message);

        Task<bool> PostOpenGraphAsync(PostOpenGraphMessage message);

        Task<string> PostPictureToStagingAsync(Stream imageStream);
    }
}
