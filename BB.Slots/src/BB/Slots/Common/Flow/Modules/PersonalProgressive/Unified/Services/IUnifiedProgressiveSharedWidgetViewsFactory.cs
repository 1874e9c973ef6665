/*
 * Creates shared widget views inside a container; its signature matches the plain widget views
 * factory.
 */
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views;
using Monosyne.Scene.V3;
using System.Collections.Generic;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
	internal interface IUnifiedProgressiveSharedWidgetViewsFactory
	{
		IEnumerable<IUnifiedProgressiveWidgetView> CreateWidgets(ContainerNode container);
	}
}
