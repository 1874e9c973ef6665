/*
 * An elite banner that raises join and info click events. Show, hide, lock and the join tooltip
 * act at once, while show, hide, unlock and open-and-hide-lock also come as actions, and the lock
 * spin plays as an awaitable task.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views
{
    internal interface IEliteBannerView : IContentView
    {
        event Action JoinEliteButtonClicked;

        event Action InfoButtonClicked;

        void ShowJoinEliteTooltip();

        void ShowBanner();

        void HideBanner();

        Monosyne.Actions.AbstractAction GetShowBannerAction();

        Monosyne.Actions.AbstractAction GetHideBannerAction();

        void LockBanner();

        /// <summary>
        /// The only asynchronous member here; the caller awaits it, unlike the action getters that
        /// the caller runs itself.
        /// </summary>
        System.Threading.Tasks.Task PlayEliteWheelLockSpinAnimationAsync();

        Monosyne.Actions.AbstractAction GetOpenAndHideLockAction();

        Monosyne.Actions.AbstractAction GetUnlockBannerAction();
    }
}
