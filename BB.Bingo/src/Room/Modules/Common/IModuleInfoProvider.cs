/*
 * Exposes a module's id, its ModuleType and whether it is active.
 */
namespace BB.Bingo.Room.Modules.Common
{
    public interface IModuleInfoProvider
    {
        bool IsActive { get; }
        string Id { get; }
        ModuleType Type { get; }
    }
}
