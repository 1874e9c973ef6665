/*
 * Locked through ReadyToCook take 0 to 3; ReadyToCookFirstTime jumps to 5, which leaves 4 unnamed.
 */
namespace BB.Features.Chef.Domain.Models
{
    public enum CookStateType
    {
        Locked,
        NotReadyToCook,
        AlmostReadyToCook,
        ReadyToCook,
        ReadyToCookFirstTime = 5
    }
}
