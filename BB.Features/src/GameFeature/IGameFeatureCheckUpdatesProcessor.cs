using BB.Features.Communication.User.Model;

namespace BB.Features.GameFeature
{
    /// <summary>
    /// Takes the game feature part of a check-updates response.
    /// </summary>
    public interface IGameFeatureCheckUpdatesProcessor
    {
        void Process(CheckUpdatesResponse response);
    }
}
