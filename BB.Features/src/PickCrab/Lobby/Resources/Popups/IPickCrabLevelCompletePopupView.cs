/*
 * Level-complete popup with animation, result, cancel and hide behaviour. It reports an idle-crab
 * count, and SetCrabViews takes one crab view plus a read-only list of idle ones.
 */
using BB.Assets;
using BB.Features.SaveUpGame.Common.Resources.Views.Popups;
using BB.Features.Utils.Showing.Views;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using System.Collections.Generic;

namespace BB.Features.PickCrab.Lobby.Resources.Popups
{
    internal interface IPickCrabLevelCompletePopupView
        : ISaveUpAnimPopupView, IContentViewWithResult<Unit>, IContentView,
        IDisposableOwner, ICancallable, IHidablePopup
    {
        int IdleCrabViewsCount { get; }

        void SetCrabViews(IContentView crabView, IReadOnlyList<IContentView> idleCrabViews);
    }
}
