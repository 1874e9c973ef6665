/*
 * Personal progressive view that sets or animates a progress value against a goal, animates its
 * target and rewards, shows a winning jackpot by index, and updates fully from a progress model.
 */
using BB.Slots.Common.Data;
using Monosyne;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views
{
	public interface IPersonalProgressiveView
	{
		/// <summary>
		/// These follow the Try pattern, so a false return means the out value should not be used.
		/// </summary>
		bool TryGetTargetPosition(out Vector2D position);
		bool TryGetBlinkPlaceholder(out ContainerNode placeholder);

		/// <summary>
		/// progressFormat defaults to "{0}", a composite format string with a single placeholder.
		/// </summary>
		void SetProgressValue(long current, long goal, string progressFormat = "{0}");
		Task AnimateProgressValueAsync(int itemsCount, long current, long goal, string progressFormat = "{0}");
		void AnimateTarget();
		void AnimateRewards(ProgressReward[] rewards);
		Task ShowWinningJackpotAsync(int winnerIndex);

		void Update(PersonalProgressV2 progress, string progressFormat = "{0}");
	}
}
