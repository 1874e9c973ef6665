/*
 * Disposable service, begun with Start, that reports whether a sends cooldown is active and
 * signals when it finishes.
 */
using System;

namespace BB.Features.Chef.External.Bsn
{
    public interface INewFriendsCenterButtonIndicationService : IDisposable
    {
        event Action SendsCooldownFinished;
        bool IsSendsCooldownActive { get; }
        void Start();
    }
}
