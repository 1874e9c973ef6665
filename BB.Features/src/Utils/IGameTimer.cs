/*
 * Timer that can be started, stopped, reset or restarted, and raises Elapsed.
 */
namespace BB.Features.Utils
{
    public interface IGameTimer
    {
        #region Public Methods

        void Start();

        void Stop();

        void Reset();

        void Restart();

        #endregion

        #region Public Events

        event System.Action Elapsed;

        #endregion
    }
}
