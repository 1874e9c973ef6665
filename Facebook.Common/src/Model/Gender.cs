/*
 * Explicit numeric codes pin each value: Male 0, Female 1, Other 2.
 */
namespace Facebook.Common.Model
{
    public enum Gender
    {
        Male = 0,
        Female = 1,
        Other = 2,
    }
}
