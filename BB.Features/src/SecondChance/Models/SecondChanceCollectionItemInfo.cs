/*
 * One second-chance collection item, tied to its feature component name.
 */
using BB.Features.City.Models;

namespace BB.Features.SecondChance.Models
{
    internal class SecondChanceCollectionItemInfo
    {
        internal int CollectionItemId;
        internal string ComponentName;
        internal CollectionType CollectionType;
    }
}
