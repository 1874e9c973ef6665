/*
 * Stamp card popup that raises close and video button events and offers BlockEvents, which returns
 * an IDisposable for the caller to dispose.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Chef.Popup.SpecialDishStampCard
{
    internal interface IChefSpecialDishStampCardPopup
        : IContentViewWithResult<Unit>, ICancallable, IShowablePopup, IHidablePopup
    {
        event Action CloseButtonClicked;

        event Action VideoButtonClicked;

        IDisposable BlockEvents();
    }
}
