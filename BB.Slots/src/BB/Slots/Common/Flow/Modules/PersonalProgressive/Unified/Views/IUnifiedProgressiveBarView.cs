/*
 * Bar widget whose float progress can be set at once or animated over a duration.
 */
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
	internal interface IUnifiedProgressiveBarView : IUnifiedProgressiveWidgetView
	{
		void SetProgress(float progress);

		Task AnimateProgressAsync(float progress, int duration);
	}
}
