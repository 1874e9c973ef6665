/*
 * Answers whether an unhandled level change occurred and marks it handled.
 */
namespace BB.Features.LevelUp
{
    public interface ILevelUpService
    {
        bool IsUnhandledLevelChangeOccured();
        void OnLevelChangeHandled();
    }
}
