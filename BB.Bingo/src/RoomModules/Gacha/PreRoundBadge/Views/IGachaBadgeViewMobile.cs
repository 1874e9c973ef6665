/*
 * Extends the Gacha badge with show and hide button events, an IsExpanded flag and Reset, so a
 * caller can track and toggle whether the badge is expanded.
 */
using System;
using BB.Assets;

namespace BB.Bingo.RoomModules.Gacha.PreRoundBadge.Views
{
    public interface IGachaBadgeViewMobile: IGachaBadgeView
    {
        event Action ShowButtonClicked;
        event Action HideButtonClicked;
        bool IsExpanded { get; }
        void Reset();
    }
}
