/*
 * Server-side power-up group whose display_group becomes the group name on every item.
 */
namespace BB.Features.Store.Communication.Dtos
{
    public class StorePowerUpsGroupedItemsDto
    {
        public string display_group;
        public StorePowerUpDto[] items;
    }
}
