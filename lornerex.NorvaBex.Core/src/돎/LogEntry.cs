/*
 * Pairs one activity entry with two numbers that EntryRun sums separately as its totals.
 */
using 돛;
using 돖;

namespace 돎
{
    class LogEntry
    {
        public ActivityEntry 덷;
        public double chi;
        public double 돎;

        public LogEntry(ActivityEntry 항목, double 첫값, double 둘째값)
        {
            this.덷 = 항목;
            this.chi = 첫값;
            this.돎 = 둘째값;
        }
    }
}
