/*
 * Power-up payload whose id is cast to PowerUpType and matched against the rarity map.
 */
namespace BB.Features.Store.Communication.Dtos
{
    public class StorePowerUpDto
    {
        public int id;

        public string name;

        public string tooltip_description;

        public int amount;
    }
}
