/*
 * Holds the data for one city collection card: the collection number, which the card view shows as
 * "#N", and the remote resource path that the view loads.
 */
using BB.Features.Infra;

namespace BB.Features.Passport.Popups.Inventory.CityCollectionItems.Models
{
    public class CityCollectionItemViewModel : ViewModelBase
    {
        public int Numder;
        public int CollectionNumber;
        public string ResourcePath;
    }
}
