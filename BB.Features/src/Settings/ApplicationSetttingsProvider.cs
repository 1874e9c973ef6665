/*
 * Property provider over the injected key-value storage, adding nothing to its base.
 */
using BB.Features.Settings;
using Core.Settings;

namespace BB.Features.Settings
{
    public class ApplicationSetttingsProvider : PropertyProvider
    {
        public ApplicationSetttingsProvider(IKeyValueStorage storage) : base(storage)
        {
        }
    }
}
