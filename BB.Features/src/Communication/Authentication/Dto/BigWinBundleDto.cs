/*
 * Per-bundle big win switch, with the big win type as a string.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class BigWinBundleDto
    {
        public bool enabled;
        public string bigWinType;
    }
}
