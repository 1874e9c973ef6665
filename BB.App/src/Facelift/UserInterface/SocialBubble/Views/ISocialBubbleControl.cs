/*
 * Declares a bubble control with settable horizontal position, read-only width, two synchronous
 * actions and a cancellable BurstAsync.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.App.Facelift.UserInterface.SocialBubble.Views
{
    public interface ISocialBubbleControl
    {
        float HorizontalPosition { get; set; }
        int Width { get; }

        void Bubble();
        void SetInitialPosition();

        Task BurstAsync(CancellationToken token);
    }
}
