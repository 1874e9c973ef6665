/*
 * Layout constants for stamps: a column count and a per-page stamp count.
 */
namespace BB.Features.Passport.Tabs.UserInfo.Stamps
{
    internal class StampsConstants
    {
        public const int Columns = 3;
        public const int StampsOnPage = 12;
    }
}
