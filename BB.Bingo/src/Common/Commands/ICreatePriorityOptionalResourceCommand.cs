/*
 * Contract for creating a content-view resource from several paths given in priority order, using
 * download settings and a token. The result comes wrapped in an OperationResult.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.Common.Commands
{
	internal interface ICreatePriorityOptionalResourceCommand
	{
		Task<OperationResult<TResource>> ExecuteAsync<TResource>(IEnumerable<string> pathsByPriority,
			DownloadSettings settings, CancellationToken token)
			where TResource : IContentView;
	}
}
