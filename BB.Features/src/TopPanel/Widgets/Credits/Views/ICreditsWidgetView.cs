/*
 * Credits widget that shows an amount; IncrementAsync animates growth from a start value by an
 * amount through a credits visit animator.
 */
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.TopPanel.Widgets.Decorations.Common.Views;
using BB.Features.VisitAnimator;
using System.Threading.Tasks;

namespace BB.Features.TopPanel.Widgets.Credits.Views
{
    public interface ICreditsWidgetView : IWidgetDecorationComponentHolder, IWidgetView, IAmountView
    {
        Task IncrementAsync(long from, long amount, IVisitAnimator<ICreditsWidgetView> animator);
    }
}
