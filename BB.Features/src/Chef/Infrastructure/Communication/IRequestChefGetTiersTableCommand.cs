/*
 * Declares the tiers table command, which returns the domain tiers table model inside an operation
 * result instead of the raw response DTO.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IRequestChefGetTiersTableCommand
	{
		Task<IOperationResult<ChefTiersTableModel>> ExecuteAsync(IViewContext viewContext, CancellationToken token);
	}
}
