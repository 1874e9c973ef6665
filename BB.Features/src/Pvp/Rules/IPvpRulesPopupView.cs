/*
 * Rules popup that returns a PvpRulesPopupResult, can be cancelled, shown and hidden, and exposes
 * fade-in and fade-out durations in milliseconds.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Rules
{
    internal interface IPvpRulesPopupView : IContentViewWithResult<PvpRulesPopupResult>, ICancallable, IShowablePopup, IHidablePopup
    {
        int FadeInDurationMs { get; }
        int FadeOutDurationMs { get; }
    }
}
