namespace BB.Features.FeaturedDocks.Models
{
    /// <summary>
    /// Badge carrying a feature's own data model; equality adds the data to the base comparison.
    /// </summary>
    public class DataBadge<TData> : Badge
        where TData : class
    {
        public readonly TData Data;

        public DataBadge(CardInfo.BadgeType type, TData data)
            : base(type)
        {
            Data = data;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() * 397 ^ (Data != null ? Data.GetHashCode() : 0);
        }

        protected override bool EqualsInternal(object obj)
        {
            return base.EqualsInternal(obj)
                && obj is DataBadge<TData> badge && Equals(Data, badge.Data);
        }
    }
}
