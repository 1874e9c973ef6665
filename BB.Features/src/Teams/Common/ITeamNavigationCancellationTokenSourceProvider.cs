/*
 * Exposes a token source for closing popups and a Cancel method.
 */
using System.Threading;

namespace BB.Features.Teams.Common
{
    public interface ITeamNavigationCancellationTokenSourceProvider
    {
        CancellationTokenSource ClosePopupTokenSource { get; }

        void Cancel();
    }
}
