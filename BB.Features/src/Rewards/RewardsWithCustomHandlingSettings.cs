/*
 * Fixed flag sets for reward handling, exposed only as four shared presets because the constructor
 * is private. Each preset fixes whether rewards are handled, whether custom handling runs and
 * whether only requested rewards are used.
 */
namespace BB.Features.Rewards
{
	public class RewardsWithCustomHandlingSettings
	{
		public readonly bool HandleRewards;
		public readonly bool ExecuteCustomHandling;
		public readonly bool UseOnlyRequestedRewards;
		
		/// <summary>
		/// Handles rewards and runs custom handling, with UseOnlyRequestedRewards left false by the
		/// optional constructor parameter.
		/// </summary>
		public static readonly RewardsWithCustomHandlingSettings Default = new RewardsWithCustomHandlingSettings(true, true);
		public static readonly RewardsWithCustomHandlingSettings DefaultRequested = new RewardsWithCustomHandlingSettings(true, true, true);
		public static readonly RewardsWithCustomHandlingSettings NoHandle = new RewardsWithCustomHandlingSettings(false, false);
		public static readonly RewardsWithCustomHandlingSettings NoCustomHandling = new RewardsWithCustomHandlingSettings(true, false);

		private RewardsWithCustomHandlingSettings(bool handleRewards, bool executeCustomHandling, bool useOnlyRequestedRewards = false)
		{
			HandleRewards = handleRewards;
			ExecuteCustomHandling = executeCustomHandling;
			UseOnlyRequestedRewards = useOnlyRequestedRewards;
		}
	}
}
