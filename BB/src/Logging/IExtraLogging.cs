/*
 * Extra logging that is initialized from a dynamic config.
 */
using DynamicConfig;

namespace BB.Logging
{
    public interface IExtraLogging
    {
        void Initialize(global::DynamicConfig.IDynamicConfig dynamicConfig);
    }
}
