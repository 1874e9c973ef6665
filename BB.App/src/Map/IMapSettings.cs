/*
 * Read-only flags for map animation and the slots map.
 */
namespace BB.App.Map
{
    public interface IMapSettings
    {
        bool AnimationEnabled { get; }
        bool SlotsMapEnabled { get; }
    }
}
