/*
 * Declares a tutorial impression command with two forms: an awaitable one that takes a view
 * context and returns an operation result, and a void one that takes only a token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IChefTutorialImpressionCommand
	{
		Task<IOperationResult> ExecuteAsync(string impression, IViewContext viewContext, CancellationToken token);

		void Execute(string impression, CancellationToken token);
	}
}
