/*
 * Holds a single Open Graph prefix string, fixed at construction and read-only afterward.
 */
namespace BB.SocialNetwork
{
    public class OpenGraphSettings
    {
        public readonly string OpenGraphPrefix;
        
        public OpenGraphSettings(string openGraphPrefix)
        {
            OpenGraphPrefix = openGraphPrefix;
        }
    }
}
