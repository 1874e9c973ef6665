/*
 * Sets the title from an active boost count, either directly or as an interval action to run.
 */
using Monosyne.Actions.Interval;

namespace BB.Features.Store.Tabs.Boosts.Views
{
    internal interface IBoostsBalanceTitleComponent
    {
        void SetTitleState(int activeBoostsAmount);
        AbstractIntervalAction GetChangeTitleActions(int activeBoostsAmount);
    }
}
