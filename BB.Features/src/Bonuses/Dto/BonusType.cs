/*
 * Values are explicit, so member order carries no meaning.
 */
namespace BB.Features.Bonuses.Dto
{
    public enum BonusType
    {
        PlayerTournament = 260,
        Teams = 306
    }
}
