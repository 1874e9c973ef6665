/*
 * Numbers card types as int values, from Company at 0 up to Unknown at 3.
 */
namespace lornerex.NorvaBex.Core.Services
{
    public enum bbgCardType : int
    {
        Company = 0,
        Driver,
        Other,
        Unknown
    }
}
