/*
 * Completion states with explicit values; no member has the value 1, so casting 1 to this enum
 * yields an unnamed value.
 */
namespace BB.Features.Chef.Domain.Models
{
    public enum ChefCompletionState
    {
        Incomplete = 0,
        SecretCategoryCompleted = 2,
        CookOffChallengeCompleted = 3,
        Regular = 4,
        CookOffEggHunt = 5,
        CookOffSkiing = 6
    }
}
