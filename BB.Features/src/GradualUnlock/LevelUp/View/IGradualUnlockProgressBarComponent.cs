/*
 * Progress bar contract: set the feature and long current, min and max values. Then await star
 * arrival, a float progress update over durationMs, and a completed or not completed ending.
 */
using BB.Features.GradualUnlock.Model;
using System.Threading.Tasks;

namespace BB.Features.GradualUnlock.LevelUp.View
{
	internal interface IGradualUnlockProgressBarComponent
	{
		void SetFeature(GradualUnlockFeature feature);

		void SetProgress(long current, long min, long max);

		Task WaitForStarArrivedAsync();

		Task UpdateProgressAsync(float progress, int durationMs);

		Task PlayProgressCompletedAsync();

		Task PlayProgressNotCompletedAsync();
	}
}
