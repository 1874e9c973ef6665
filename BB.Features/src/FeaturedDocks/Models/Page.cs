using System;
using System.Linq;

namespace BB.Features.FeaturedDocks.Models
{
    /// <summary>
    /// One page of a tab: its id and the cards it shows, compared by value.
    /// </summary>
    public class Page : IEquatable<Page>
    {
        public int Id;
        public Item[] Items;

        public bool Equals(Page other)
        {
            return other is not null && Id == other.Id
                && (Items == other.Items || Items != null && other.Items != null && Items.SequenceEqual(other.Items));
        }

        public override bool Equals(object obj)
        {
            return obj is not null && obj.GetType() == GetType() && Equals((Page)obj);
        }

        public override int GetHashCode()
        {
            return Id * 397 ^ (Items != null ? Items.Length : 0);
        }
    }
}
