/*
 * Data holder for one stack frame, keeping its address and code as strings in public fields.
 */
namespace BB.App.Crashes.AppCenter.Dto
{
    internal sealed class AppCenterStackFrameDto
    {
        public string address;
        public string code;
    }
}
