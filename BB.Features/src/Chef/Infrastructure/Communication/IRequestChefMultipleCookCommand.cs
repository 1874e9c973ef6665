/*
 * Requests cooking one dish several times, passing the ChefDishOpenSource. The awaited
 * ChefMultipleCookResult comes back directly, not wrapped in an operation result.
 */
#nullable enable

using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Infrastructure.Communication
{
	internal interface IRequestChefMultipleCookCommand
	{
		Task<ChefMultipleCookResult> ExecuteAsync(
			ControllerBase controller,
			int dishId,
			ChefDishOpenSource source,
			IViewContext viewContext,
			CancellationToken token
		);
	}
}
