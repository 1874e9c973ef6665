/*
 * Unified progressive that also provides its views and widgets, and that updates, advances or
 * resets them from progressive data as tasks.
 */
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
	internal interface IUnifiedProgressive : IUnifiedProgressiveViewsProvider, IUnifiedProgressiveWidgetsProvider
	{
		Task UpdateAsync(UnifiedProgressiveData data);
		Task AdvanceAsync(UnifiedProgressiveData data);
		Task ResetAsync(UnifiedProgressiveData data);
	}
}
