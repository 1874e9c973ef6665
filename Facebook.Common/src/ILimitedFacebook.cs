namespace Facebook.Common
{
    using System;
    using System.Threading.Tasks;
    using Model;

    /// <summary>
    /// The limited login client: signs in without a full access token, so only the calls below are
    /// served.
    /// </summary>
    public interface ILimitedFacebook
    {
        string Api { get; }

        Task<FacebookUser> Authenticate(string[] permissions);

        void UpdateDataProcessingOptions(DataProcessingOptions options);

        Task Logout();

        Task<FacebookUser> GetMe();

        event Func<Task> DialogOpened;

        event Func<Task> DialogClosed;

        string GetAuthenticatedUserPictureUri(string userId, int width, int height);
    }
}
