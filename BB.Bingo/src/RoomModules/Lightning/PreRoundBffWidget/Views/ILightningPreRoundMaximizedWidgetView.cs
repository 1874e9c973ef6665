/*
 * Declares the maximized pre-round widget, a cancellable popup returning Unit that can be shown
 * and hidden. It updates its badge from the jackpots and a double-promo flag and toggles the
 * increment promo and its timer text, as ILightningJackpotWidgetView also does.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.RoomModules.Lightning.Common.Models;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.Lightning.PreRoundBffWidget.Views
{
    internal interface ILightningPreRoundMaximizedWidgetView : IContentViewWithResult<Unit>, IContentView, IShowablePopup,
                IHidablePopup, IPromoTimerViewContainer, ICancallable, IDisposableOwner, IDisposable
    {
        void UpdateBadgeContent(IReadOnlyList<LightningJackpotModel> jackpots, bool isDoublePromoActive);

        void ShowIncrementPromo();

        void HideIncrementPromo();

        void SetPromoTimerText(string text);

        float ShowPromoStateDurationMs { get; }
    }
}
