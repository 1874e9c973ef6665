/*
 * Functionality modes numbered explicitly; Default is 0, the enum's default value, while None is
 * 2.
 */
namespace BB.Features.Chef.Domain.Models
{
    public enum FunctionalityType
    {
        Default = 0,
        PantryPassOnly = 1,
        None = 2,
        Recommendation = 3
    }
}
