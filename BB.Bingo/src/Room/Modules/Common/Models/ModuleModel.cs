/*
 * Immutable identity of a room module, its id and type, built by ModulesCollector; ToString
 * produces the generated description that ModuleLifecycleController writes to its activation logs.
 */
using BB.Utils;
using JetBrains.Annotations;

namespace BB.Bingo.Room.Modules.Common.Models
{
    internal class ModuleModel
    {
        public readonly string Id;
        public readonly ModuleType Type;

        public ModuleModel([NotNull] string id, ModuleType type)
        {
            Id = id;
            Type = type;
        }

        public override string ToString()
        {
            return new ClassDescriptionBuilder().AutoDescribe(this).Build();
        }
    }
}
