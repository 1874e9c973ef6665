/*
 * Teams badge on the map that can be set locked at an unlock level, unlocking (awaitable) or
 * unlocked, shows new and active indications, raises clicks and lets callers await its logo load.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.App.Teams.Views
{
    interface IMapTeamsBadgeView : IContentView
    {
        event Action Clicked;

        void SetupView(string logoPath);

        void SetLocked(int unlockLevel);

        Task SetUnlockingAsync();

        void SetUnlocked();

        void ShowNewBadge();

        void HideBadgeIndications();

        void ShowLockedTooltip();

        void SetActiveBadgeIndication();

        Task WaitForLogoViewLoadAsync(CancellationToken token);
    }
}
