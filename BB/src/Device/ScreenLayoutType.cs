/*
 * Screen layout kinds. No values are given, so Mobile is 0 and is the default.
 */
namespace BB.Device
{
    public enum ScreenLayoutType
    {
        Mobile,
        Tablet,
        Desktop,
        Phone,
        NonMobile,
        PhoneLandscape,
        WideXScreen
    }
}
