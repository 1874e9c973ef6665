/*
 * Completion widget toggled on or off as an awaitable task.
 */
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
	internal interface IUnifiedProgressiveCompletionView : IUnifiedProgressiveWidgetView
	{
		Task ToggleAsync(bool isEnabled);
	}
}
