/*
 * An ICancallable view with a Unit result; SetRulesData takes the last milestone as a string.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.BlitzyFortune.Views
{
    public interface IBlitzyFortuneRulesView : IContentViewWithResult<Unit>, ICancallable
    {
        void SetRulesData(string lastMilestone);
    }
}
