/*
 * Runs the advance step against a views provider for the given progressive data.
 */
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
	internal interface IUnifiedProgressiveAdvanceBuilder
	{
		Task AdvanceAsync(IUnifiedProgressiveViewsProvider viewsProvider, UnifiedProgressiveData data);
	}
}
