/*
 * Immutable identity of a PvP module: the id, used in load-failure messages, and a priority.
 */
namespace BB.Features.Pvp.Core.Modules
{
    internal sealed class PvpModuleInfo
    {
        public PvpModuleInfo(string id, int priority)
        {
            Id = id;
            Priority = priority;
        }

        public string Id { get; }
        public int Priority { get; }
    }
}
