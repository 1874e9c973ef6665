/*
 * Pairs a dispatcher that gives an achievement by int id with a producer whose Added event carries
 * an Achievement.
 */
using BB.Features.Communication.Authentication.Model;

namespace BB.Features.User.Inventory.Achievements
{
    public interface IAchievementEventDispatcher
    {
        void Give(int id);
    }

    public interface IAchievementEventProducer
    {
        #region Public Events

        event System.Action<Achievement> Added;

        #endregion
    }
}
