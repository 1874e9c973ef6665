/*
 * Locks the back button and returns the lock as a disposable handle.
 */
using System;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal interface IChefBackButtonLocker
    {
        IDisposable Lock();
    }
}
