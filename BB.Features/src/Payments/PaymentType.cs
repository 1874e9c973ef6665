/*
 * Payment kinds with fixed values: Cash is 0 and the default, and InAppCurrency is 1.
 */
namespace BB.Features.Payments
{
	public enum PaymentType
	{
		Cash = 0,

		InAppCurrency = 1,
	}
}
