/*
 * Disposable help-friends button: it raises a click event, can be shown, toggles its counter's
 * availability, sets the count or hides the counter.
 */
using System;

namespace BB.Features.Chef.External.Bsn
{
    internal interface IChefHelpFriendsButtonComponent : IDisposable
    {
        event Action HelpFriendButtonClicked;
        void ShowHelpFriendsButton();
        void ToggleHelpFriendsButtonCounterAvailability(bool isAvailable);
        void SetHelpFriendsCount(int count);
        void HideCounter();
    }
}
