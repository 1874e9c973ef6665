/*
 * Maps a tab key to its TabConfiguration; the key type parameter is contravariant (in).
 */
namespace BB.Controllers.MultiTab
{
    public interface ITabConfigurationsProvider<in TTabKey>
    {
        TabConfiguration Get(TTabKey tabKey);
    }
}
