/*
 * Declares the command that fetches chef data with a view context and returns a dedicated data
 * result rather than an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IRequestChefGetDataCommand
	{
		Task<ChefRequestDataResult> ExecuteAsync(IViewContext viewContext, CancellationToken token);
	}
}
