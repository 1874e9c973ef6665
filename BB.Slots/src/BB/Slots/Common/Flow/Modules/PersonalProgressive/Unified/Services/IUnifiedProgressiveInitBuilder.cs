/*
 * Initializes progressive views synchronously from data, unlike the task-based update, advance and
 * reset builders.
 */
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
	internal interface IUnifiedProgressiveInitBuilder
	{
		void Init(IUnifiedProgressiveViewsProvider viewsProvider, UnifiedProgressiveData data);
	}
}
