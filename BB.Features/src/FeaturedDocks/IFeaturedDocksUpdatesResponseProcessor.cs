using BB.Features.Communication.User.Model;

namespace BB.Features.FeaturedDocks
{
    /// <summary>
    /// Takes the featured docks part of a check-updates response.
    /// </summary>
    public interface IFeaturedDocksUpdatesResponseProcessor
    {
        void Process(CheckUpdatesResponse response);
    }
}
