/*
 * A boost badge view that also accepts another boost badge view through SetBoostView and is
 * disposable, so its owner must release it.
 */
using BB.Assets;
using BB.Features.Badges.Views;
using Monosyne;
using System;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge.Common.Views
{
    internal interface IBffBoostBadgeView : IBoostBadgeView, IDisposable
    {
        /// <summary>
        /// Устанавливает представление ускорителя.
        /// </summary>
        void SetBoostView(IBoostBadgeView view);
    }
}
