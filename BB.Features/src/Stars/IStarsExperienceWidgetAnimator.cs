/*
 * Starts animating a given experience widget view and later stops it.
 */
using BB.Features.TopPanel.Widgets.Experience.Views;

namespace BB.Features.Stars
{
    public interface IStarsExperienceWidgetAnimator
    {
        void Start(IExperienceWidgetView view);
        void Stop();
    }
}
