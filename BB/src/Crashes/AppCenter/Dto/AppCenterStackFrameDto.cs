/*
 * One stack frame, holding its address and code as strings.
 */
namespace BB.Crashes.AppCenter.Dto
{
    internal sealed class AppCenterStackFrameDto
    {
        public string address;

        public string code;
    }
}
