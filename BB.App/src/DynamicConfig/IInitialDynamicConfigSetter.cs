/*
 * Sets the initial dynamic config through a single SetOnce method.
 */
using DynamicConfig;

namespace BB.App.DynamicConfig
{
    internal interface IInitialDynamicConfigSetter
    {
        void SetOnce(IDynamicConfig dynamicConfig);
    }
}
