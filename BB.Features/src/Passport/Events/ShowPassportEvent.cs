/*
 * Event requesting the passport, carrying the tab it should open on.
 */
using BB.Controllers;
using BB.Features.Passport.Tabs;

namespace BB.Features.Passport.Events
{
    public class ShowPassportEvent : IEvent
    {
        public readonly PassportTab Tab;

        public ShowPassportEvent(PassportTab tab)
        {
            Tab = tab;
        }
    }
}
