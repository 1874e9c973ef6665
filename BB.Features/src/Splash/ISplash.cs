/*
 * A splash that can be shown and hidden and that exposes its background view.
 */
using BB.Features.Splash.Views;

namespace BB.Features.Splash
{
    public interface ISplash
    {
        IBackground Background { get; }
        void Show();
        void Hide();
    }
}
