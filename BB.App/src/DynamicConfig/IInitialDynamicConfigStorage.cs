/*
 * Read-only access to the stored initial dynamic config.
 */
using DynamicConfig;
using XLog;

namespace BB.App.DynamicConfig
{
    internal interface IInitialDynamicConfigStorage
    {
        global::DynamicConfig.IDynamicConfig DynamicConfig { get; }
    }
}
