/*
 * Returns the display title string for an int item id.
 */
namespace BB.Features.Joker.Views.Items
{
    interface IJokerItemTitleProvider
    {
        string GetItemTitle(int itemId);
    }
}
