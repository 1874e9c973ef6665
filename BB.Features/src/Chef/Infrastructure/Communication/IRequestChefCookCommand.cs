/*
 * Declares the cook command for a dish id and an open source; it takes no chef id and reports its
 * outcome as a command result code.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IRequestChefCookCommand
	{
		Task<ChefApiCommandResult> ExecuteAsync(
			int dishId,
			ChefDishOpenSource source,
			IViewContext viewContext,
			CancellationToken token);
	}
}
