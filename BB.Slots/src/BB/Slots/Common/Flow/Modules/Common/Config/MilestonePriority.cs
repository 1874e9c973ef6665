/*
 * An immutable pair of types: the node type a priority starts from and the type it targets.
 */
using System;

namespace BB.Slots.Common.Flow.Modules.Common.Config
{
    public class MilestonePriority
    {
        public readonly Type StartType;
        public readonly Type TargetType;

        public MilestonePriority(Type startType, Type targetType)
        {
            StartType = startType;
            TargetType = targetType;
        }
    }
}
