/*
 * The two postcard variants; Regular is 0 and is therefore the default value.
 */
namespace BB.Features.Postcard
{
    public enum PostcardType
    {
        Regular,
        Bonus
    }
}
