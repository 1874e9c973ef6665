/*
 * Three resource sizes numbered 0 to 2 in ascending order.
 */
namespace BB.Features.Chef.Common
{
    public enum ChefResourceSize
    {
        Small = 0,
        Medium = 1,
        Large = 2
    }
}
