/*
 * A marker event with one shared instance, which the popup controller takes as the active tab
 * closing.
 */
using BB.Controllers;
using BB.Controllers.MultiTab;

namespace BB.Features.DailyBonus.Controllers
{
    public class DailyBonusTabCloseEvent : IEvent
    {
        private DailyBonusTabCloseEvent()
        {
            
        }

        public static readonly IEvent Default = new DailyBonusTabCloseEvent();
    }
}
