/*
 * Returns the paths of the inventory popup view, the user info tab view and the config.
 */
namespace BB.Features.Inventory
{
    public interface IInventoryPathResolver
    {
        string GetInventoryPopupViewPath();

        string GetUserInfoTabViewPath();

        string GetConfigPath();
    }
}
