/*
 * Declares a community popup that yields a Monosyne.Unit result, can be shown, hidden and
 * cancelled, takes its item views as a read-only list, and raises LinkButtonClicked with an item
 * config.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Community.Configs;
using BB.Features.Utils.Showing.Views;
using BB.Controllers;
using ContentSystem.Scenes;
namespace BB.App.Facelift.UserInterface.Options.Views.Popups
{
    internal interface IFaceliftCommunityPopupView : IContentViewWithResult<Monosyne.Unit>, IDisposableOwner, ICancallable, IShowablePopup, IHidablePopup
    {
        event Action<CommunityPopupItemConfig> LinkButtonClicked;

        void SetItemViews(IReadOnlyList<IFaceliftCommunityPopupItemView> itemViews);
    }
}
