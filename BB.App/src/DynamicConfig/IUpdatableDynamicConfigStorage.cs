/*
 * Write access for replacing the stored dynamic config.
 */
using DynamicConfig;

namespace BB.App.DynamicConfig
{
    internal interface IUpdatableDynamicConfigStorage
    {
        void SetDynamicConfig(IDynamicConfig dynamicConfig);
    }
}
