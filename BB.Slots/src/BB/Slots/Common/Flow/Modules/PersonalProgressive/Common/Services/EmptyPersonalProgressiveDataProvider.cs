/*
 * Null-object provider that reports progressive level zero and that the level never changes.
 */
using BB.Slots.Common.Data;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services
{
    internal class EmptyPersonalProgressiveDataProvider : IPersonalProgressiveDataProvider
    {
        public int PersonalProgressLevel => 0;
        public bool IsProgressiveLevelChanged => false;
    }
}
