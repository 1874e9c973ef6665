/*
 * Outcomes of a payment flow. No member has an explicit value, so Failed is 0 and the default, and
 * each later member counts up by one, ending with InitiateTransactionFailed at 12.
 */
namespace BB.Features.Payments
{
	public enum PaymentFlowStatus
	{
		Failed,

		Canceled,

		Completed,

		Error,

		NeedRecovery,

		Unrecoverable,

		RestrictedByClient,

		RestrictedByServer,

		RestrictedBySku,

		NotEnoughPowerups,

		NotEnoughCoins,

		NotEnoughCredits,

		InitiateTransactionFailed,
	}
}
