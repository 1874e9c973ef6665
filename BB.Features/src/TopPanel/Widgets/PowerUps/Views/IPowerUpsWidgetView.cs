/*
 * Power-ups widget view contract. It joins decoration holding, content and collectible views, and
 * adds an amount that callers can only set, plus animation calls that take a visit animator typed
 * to this view.
 */
using BB.Assets;
using BB.Features.VisitAnimator;

namespace BB.Features.TopPanel.Widgets.PowerUps.Views
{
    using System.Threading.Tasks;
    using BB.Features.TopPanel.Widgets.Common.Views;
    using BB.Features.TopPanel.Widgets.Decorations.Common.Views;

    public interface IPowerUpsWidgetView : IWidgetDecorationComponentHolder, IContentView, ICollectibleView
    {
        #region Public Properties

        /// <summary>
        /// This Amount is write-only through this interface. The new modifier keeps it apart from
        /// any Amount declared on the base interfaces.
        /// </summary>
        new long Amount { set; }

        #endregion

        #region Public Methods

        void Animate(IVisitAnimator<IPowerUpsWidgetView> visitAnimator);

        Task IncrementAsync(long amount, IVisitAnimator<IPowerUpsWidgetView> visitAnimator);

        #endregion
    }
}
