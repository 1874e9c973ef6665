/*
 * Status codes for gift center responses; CustomHandlerStates groups four of them and leaves out
 * ValidationError.
 */
namespace BB.Features.GiftCenter.Communication
{
	public static class GiftCenterStatusCodes
	{
		public const int Accepted = 200;
		public const int AlreadyAccepted = 1402;
		public const int ValidationError = 1403;
		public const int LimitExceeded = 1405;
		public const int MaxInventory = 1406;

		public static readonly int[] CustomHandlerStates = {Accepted, AlreadyAccepted, LimitExceeded, MaxInventory};
	}
}
