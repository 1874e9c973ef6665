/*
 * Keeps the first non-null config passed to SetOnce and ignores later calls; passing null leaves
 * it unset.
 */
using DynamicConfig;

namespace BB.App.DynamicConfig
{
    internal sealed class InitialDynamicConfigStorage : IInitialDynamicConfigStorage, IInitialDynamicConfigSetter
    {
        public IDynamicConfig DynamicConfig { get; private set; }

        public void SetOnce(IDynamicConfig dynamicConfig)
        {
            if (DynamicConfig == null)
            {
                DynamicConfig = dynamicConfig;
            }
        }
    }
}
