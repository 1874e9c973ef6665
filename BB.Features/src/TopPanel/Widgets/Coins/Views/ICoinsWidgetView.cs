/*
 * Coins widget that shows an amount; IncrementAsync animates growth from a start value by an
 * amount through a visit animator, and CoinView exposes the coin node.
 */
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.TopPanel.Widgets.Decorations.Common.Views;
using BB.Features.VisitAnimator;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.TopPanel.Widgets.Coins.Views
{
    public interface ICoinsWidgetView : IWidgetDecorationComponentHolder, IWidgetView, IAmountView
    {
        Task IncrementAsync(long from, long amount, IVisitAnimator<ICoinsWidgetView> animator);

        AbstractNode CoinView { get; }
    }
}
