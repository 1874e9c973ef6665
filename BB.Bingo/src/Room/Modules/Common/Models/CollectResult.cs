/*
 * Immutable outcome of one module collector's check: which module it reports, its type, and
 * whether it was collected; ModulesCollector keeps only results with Collected set.
 */
using JetBrains.Annotations;

namespace BB.Bingo.Room.Modules.Common.Models
{
    internal class CollectResult
    {
        public readonly string ModuleId;
        public readonly ModuleType ModuleType;
        public readonly bool Collected;

        public CollectResult([NotNull] string moduleId, ModuleType moduleType, bool collected)
        {
            Collected = collected;
            ModuleId = moduleId;
            ModuleType = moduleType;
        }
    }
}
