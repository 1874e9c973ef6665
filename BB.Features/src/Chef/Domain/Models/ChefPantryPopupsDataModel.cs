/*
 * Carries one flag for the times-up popup, which stays writable after construction.
 */
namespace BB.Features.Chef.Domain.Models
{
    public class ChefPantryPopupsDataModel
    {
        public bool ShowTimesUpPopup;

        public ChefPantryPopupsDataModel(bool showTimesUpPopup)
        {
            this.ShowTimesUpPopup = showTimesUpPopup;
        }
    }
}
