/*
 * Declares a factory for cook request execution strategies, one typed for the single cook response
 * and one for the multiple cook response, both built from a view context and a token.
 */
using System.Threading;
using BB.Controllers;
using BB.Execution;
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IRequestChefCookExecutionStrategyFactory
	{
		IExecutionStrategy<ChefCookResponseDto> CreateForSingleCook(IViewContext viewContext, CancellationToken token);

		IExecutionStrategy<ChefMultipleCookResponseDto> CreateForMultipleCook(IViewContext viewContext, CancellationToken token);
	}
}
