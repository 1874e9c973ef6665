namespace Facebook.Common
{
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using System.Threading.Tasks;
    using Model;

    public interface IFacebookApi
    {
        /// <param name="userFields">if null all user fields will be returned</param>
        Task<FacebookUser> GetMe(string accessToken, string[] userFields, CancellationToken token);

        /// <exception cref="Exceptions.FacebookException">Cannot get current permissions</exception>
        Task<IEnumerable<string>> GetCurrentPermissions(string accessToken, CancellationToken token);

        /// <exception cref="Exceptions.FacebookException">Cannot get friends</exception>
        Task<IEnumerable<FacebookFriend>> GetFriends(string accessToken, CancellationToken token);

        /// <exception cref="Exceptions.FacebookException">Cannot get invitable friends</exception>
        Task<IEnumerable<FacebookFriend>> GetInvitableFriends(string accessToken, IEnumerable<string> excludedIds, CancellationToken token);

        /// <param name="imageStream">
        ///     Stream with image to upload (can be compressed for better performance)
        /// </param>
        Task<string> PostPictureToStaging(string accessToken, Stream imageStream, CancellationToken token);
    }
}
