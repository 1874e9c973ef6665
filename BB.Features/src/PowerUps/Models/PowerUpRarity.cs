/*
 * Rarity levels of a power-up; Common is 0 and is therefore the default.
 */
namespace BB.Features.PowerUps.Models
{
    public enum PowerUpRarity
    {
        Common,
        Uncommon,
        Rare,
        Epic,
        Seasonal,
        Advertisement,
        Special
    }
}
