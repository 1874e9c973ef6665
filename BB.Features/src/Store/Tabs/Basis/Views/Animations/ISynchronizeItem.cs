/*
 * Declares start and stop hooks for an item's animation.
 */
namespace BB.Features.Store.Tabs.Basis.Views.Animations
{
    public interface ISynchronizeItem
    {
        void StartAnimation();
        void StopAnimation();
    }
}
