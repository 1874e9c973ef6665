/*
 * Implements the stars widget animator with empty start and stop methods, so the experience widget
 * gets no stars animation.
 */
using BB.Features.TopPanel.Widgets.Experience.Views;

namespace BB.Features.Stars
{
    public class NullStarsExperienceWidgetAnimator : IStarsExperienceWidgetAnimator
    {
        public void Start(IExperienceWidgetView view)
        {
        }

        public void Stop()
        {
        }
    }
}
