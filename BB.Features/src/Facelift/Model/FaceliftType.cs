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
        // The lobby setting under which BB.App's Facelift map panel uses its round result controller.
        NoBalanceV2,
        // AuthScopeController's name of the facelift world map.
        World = Modern
    }
}
