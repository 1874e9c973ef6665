/*
 * Immutable invite reward terms: a credits amount, a maximum friend count and an applicable level,
 * stored unchecked.
 */
namespace BB.Features.Models.Rewards
{
	public class InviteRewardInfo
	{
		public readonly long CreditsAmount;
		public readonly int MaxFriends;
		public readonly int ApplicableLevel;

		public InviteRewardInfo(long creditsAmount, int maxFriends, int applicableLevel)
		{
			CreditsAmount = creditsAmount;
			MaxFriends = maxFriends;
			ApplicableLevel = applicableLevel;
		}
	}
}
