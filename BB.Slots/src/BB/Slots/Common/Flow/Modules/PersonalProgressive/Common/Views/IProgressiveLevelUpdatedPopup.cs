/*
 * Popup that shows an updated progressive level and completes with Unit.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views
{
	internal interface IProgressiveLevelUpdatedPopup : IContentViewWithResult<Unit>, ICancallable
	{
		void SetLevel(int level);
	}
}
