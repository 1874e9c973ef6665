/*
 * Runs the reset step against a views provider for the given progressive data.
 */
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
	internal interface IUnifiedProgressiveResetBuilder
	{
		Task ResetAsync(IUnifiedProgressiveViewsProvider viewsProvider, UnifiedProgressiveData data);
	}
}
