using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Common
{
    /// <summary>
    /// Презентер представления бейджа промо-события, находящегося в контейнере меню.
    /// </summary>
    internal interface IPromoBadgeViewPresenter : IDisposable
    {
        /// <summary>
        /// Определяет представление View бейджа.
        /// </summary>
        /// <param name="container">Контейнер промо-таймера</param>
        Task PresentAtAsync(IPromoTimerViewContainer container, CancellationToken token);
    }
}
