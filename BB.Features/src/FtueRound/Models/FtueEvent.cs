/*
 * Base for named events; FtueAnalytics uses the name as its key when looking up actions.
 */
namespace BB.Features.FtueRound.Models
{
    public class FtueEvent
    {
        public readonly string Name;

        public FtueEvent(string name)
        {
            Name = name;
        }
    }
}
