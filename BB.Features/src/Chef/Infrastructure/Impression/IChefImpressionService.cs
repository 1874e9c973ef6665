/*
 * Sends a ChefImpressionDto, the type the impression factory creates, asynchronously with a
 * cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure.Impression
{
	internal interface IChefImpressionService
	{
		Task SendImpressionAsync(ChefImpressionDto impression, CancellationToken token);
	}
}
