/*
 * Shares one cancellation source for closing team popups: Cancel fires it, then installs a fresh
 * source, so tokens taken afterwards start uncancelled.
 */
using System.Threading;

namespace BB.Features.Teams.Common
{
	public class TeamNavigationCancellationTokenSourceProvider : ITeamNavigationCancellationTokenSourceProvider
	{
		public CancellationTokenSource ClosePopupTokenSource { get; private set; } = new CancellationTokenSource();

		public void Cancel()
		{
			ClosePopupTokenSource.Cancel();
			ClosePopupTokenSource = new CancellationTokenSource();
		}
	}
}
