/*
 * UnsupportedVersion is an alias of NoLongerSupport, both 0, while UpdateToPlay is 1, so code
 * cannot tell the two aliases apart.
 */
namespace BB.Features.ErrorHandling
{
    public enum UpdatePopupType
    {
        NoLongerSupport,
        UpdateToPlay,
        UnsupportedVersion = NoLongerSupport
    }
}
