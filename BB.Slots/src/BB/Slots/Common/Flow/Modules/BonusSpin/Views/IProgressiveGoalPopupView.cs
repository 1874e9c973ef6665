/*
 * Popup showing personal progress data, with a flag for whether the next level was achieved.
 */
using BB.Assets;
using BB.Controllers;
using BB.Slots.Common.Data;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Views
{
	internal interface IProgressiveGoalPopupView : IContentViewWithResult<Unit>, ICancallable
	{
		void WithProgressData(PersonalProgressV2 model, bool nextLevelAchieved);
	}
}
