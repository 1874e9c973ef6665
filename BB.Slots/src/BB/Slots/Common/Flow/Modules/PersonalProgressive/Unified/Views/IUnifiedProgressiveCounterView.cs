/*
 * Counter widget that shows current against goal through a format defaulting to "{0}".
 */
namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views
{
	internal interface IUnifiedProgressiveCounterView : IUnifiedProgressiveWidgetView
	{
		void SetProgress(int current, int goal, string format = "{0}");
	}
}
