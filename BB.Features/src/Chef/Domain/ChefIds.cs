/*
 * Integer ids for ten chefs, numbered 1 to 10. Being const fields, their values are copied into
 * every calling assembly at compile time, so changing one requires those callers to be rebuilt.
 */
namespace BB.Features.Chef.Domain
{
    public static class ChefIds
    {
        public const int AmericanDinner = 1;
        public const int GuyFieri = 2;
        public const int Bakery = 3;
        public const int EuroTrip = 4;
        public const int Gourmet = 5;
        public const int Organic = 6;
        public const int Wonderland = 7;
        public const int FamilyReunion = 8;
        public const int CaribbeanCruise = 9;
        public const int SweetShop = 10;
    }
}
