/*
 * Holds two compile-time integers: Rows is 2 and Columns is 4.
 */
namespace BB.Features.Inventory.CustomDaubers
{
    public static class Constants
    {
        public const int Rows = 2;
        public const int Columns = 4;
    }
}
