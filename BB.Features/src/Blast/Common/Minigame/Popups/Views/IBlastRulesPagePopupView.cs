/*
 * Blast rules page popup: it completes with Unit, can be cancelled, raises InfoButtonClicked, and
 * lets the caller toggle the info button's visibility and the elite status.
 */
using System;
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Blast.Common.Minigame.Popups.Views
{
    public interface IBlastRulesPagePopupView : IContentViewWithResult<Unit>, ICancallable
    {
        event Action InfoButtonClicked;
        void SetInfoButtonVisibility(bool isVisible);
        void SetEliteStatus(bool withElite);
    }
}
