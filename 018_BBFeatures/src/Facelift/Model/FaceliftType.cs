namespace BB.Features.Facelift.Model
{
    /// <summary>
    /// Undefined is the default value of 0, before a style is set.
    /// </summary>
    public enum FaceliftType
    {
        Undefined,
        Classic,
        Modern,
        // AuthScopeController's name of the facelift world map.
        World = Modern
    }
}
