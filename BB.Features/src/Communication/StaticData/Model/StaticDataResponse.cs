/*
 * Holds a static-data payload together with its version and sig strings.
 */
namespace BB.Features.Communication.StaticData.Model
{
    public class StaticDataResponse
    {
        public string sig;
        public string version;
        public StaticDataDto payload;
    }
}
