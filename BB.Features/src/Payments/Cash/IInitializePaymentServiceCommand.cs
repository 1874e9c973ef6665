/*
 * Initializes the payment service and returns success as a bool. The work can be cancelled through
 * the token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Payments.Cash
{
	public interface IInitializePaymentServiceCommand
	{
		Task<bool> ExecuteAsync(CancellationToken token);
	}
}
