/*
 * Gives experience or sets the level directly. Listeners get ExperienceChanged with two long
 * values and LevelChanged with a LevelInfoModel.
 */
using BB.Features.User.Models;

namespace BB.Features.User.Inventory.Experience
{
    public interface IExperienceEventDispatcher
    {
        void Give(long amount);

        void SetLevel(long level);
    }

    public interface IExperienceEventProducer
    {
        #region Public Events

        event System.Action<long, long> ExperienceChanged;

        event System.Action<LevelInfoModel> LevelChanged;

        #endregion
    }
}
