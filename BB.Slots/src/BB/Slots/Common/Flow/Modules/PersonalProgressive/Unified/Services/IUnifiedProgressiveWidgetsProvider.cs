/*
 * Looks up a widget view by its requested type alone, either through a getter or through a Try
 * form that returns a bool.
 */
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
	internal interface IUnifiedProgressiveWidgetsProvider
	{
		TView GetWidget<TView>() where TView : class, IUnifiedProgressiveWidgetView;
		bool TryGetWidget<TView>(out TView widget) where TView : class, IUnifiedProgressiveWidgetView;
	}
}
