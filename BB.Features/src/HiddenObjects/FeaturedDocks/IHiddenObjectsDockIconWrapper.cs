/*
 * Lockable, disposable dock icon wrapper that takes balance updates and level availability.
 */
namespace BB.Features.HiddenObjects.FeaturedDocks
{
    using BB.Features.FeaturedDocks.Views;

    internal interface IHiddenObjectsDockIconWrapper : ILockableDockIconWrapper, System.IDisposable
    {
        void UpdateBalance(int balance);

        void UpdateLevelAvailability(bool isLevelAvailable);
    }
}
