/*
 * Starts purchase recovery for a given controller, and Stop ends it.
 */
using BB.Controllers;

namespace BB.Features.Payments.Cash
{
	public interface IPurchaseRecoveryProcessor
	{
		void Start(ControllerBase controller);

		void Stop();
	}
}
