/*
 * Handles a recovered purchase, given the controller and its PaymentExtra.
 */
using BB.Controllers;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;

namespace BB.Features.Payments.Cash
{
	public interface IPurchaseRecoveryResultHandler
	{
		void Handle(ControllerBase controller, PaymentExtra paymentExtra);
	}
}
