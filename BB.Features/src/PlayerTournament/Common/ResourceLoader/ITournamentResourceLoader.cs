/*
 * Downloads all resources for a theme and an optional badge, with an optional view context and
 * token, and returns a bool.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.PlayerTournament.Common.ResourceLoader
{
	public interface ITournamentResourceLoader
	{
		Task<bool> DownloadAllResourcesAsync(int themeId, int? badgeId = null, IViewContext viewContext = null, CancellationToken cancellationToken = default);
	}
}
