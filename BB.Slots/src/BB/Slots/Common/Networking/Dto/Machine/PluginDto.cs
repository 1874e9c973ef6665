/*
 * A named plugin with integer interval and buffer settings and its data payload.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class PluginDto
    {
        public string name;
        public int interval;
        public int buffer;
        public PluginDataDto data;
    }
}
