/*
 * Mutable pair of a long stars amount and an int progress.
 */
namespace BB.Features.Models.Collections
{
    public class StarsProgressItem
    {
        public long StarsAmount;
        public int Progress;
    }
}
