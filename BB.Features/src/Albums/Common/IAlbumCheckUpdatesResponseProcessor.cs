using BB.Features.Communication.User.Model;

namespace BB.Features.Albums.Common
{
    /// <summary>
    /// Takes the albums part of a check-updates response.
    /// </summary>
    public interface IAlbumCheckUpdatesResponseProcessor
    {
        void Process(CheckUpdatesResponse response);
    }
}
