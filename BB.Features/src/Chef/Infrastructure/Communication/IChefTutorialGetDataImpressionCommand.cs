/*
 * Declares a tutorial impression command that reports its outcome as one of the chef command
 * result codes instead of an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IChefTutorialGetDataImpressionCommand
	{
		Task<ChefApiCommandResult> ExecuteAsync(string impression, IViewContext viewContext,
			CancellationToken token);
	}
}
