/*
 * Runs the update step against a views provider for the given progressive data.
 */
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
	internal interface IUnifiedProgressiveUpdateBuilder
	{
		Task UpdateAsync(IUnifiedProgressiveViewsProvider viewsProvider, UnifiedProgressiveData data);
	}
}
