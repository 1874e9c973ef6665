/*
 * Exposes one AppboyConfig instance for code that needs it.
 */
using Com.Appboy.Configuration;

namespace BB.XA.Appboy
{
    public interface IAppboyConfig
    {
        AppboyConfig AppboyConfig { get; }
    }
}
