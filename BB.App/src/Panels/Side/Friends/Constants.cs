/*
 * Holds the friends panel grid size, four rows by two columns.
 */
namespace BB.App.Panels.Side.Friends
{
    public static class Constants
    {
        public const int Rows = 4;

        public const int Columns = 2;
    }
}
