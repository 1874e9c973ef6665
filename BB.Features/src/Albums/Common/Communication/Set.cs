/*
 * Progress of one set: a double progress value plus current and total counts.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class Set
    {
        public int set_id;
        public double progress;
        public int current_amount;
        public int total_amount;
    }
}
