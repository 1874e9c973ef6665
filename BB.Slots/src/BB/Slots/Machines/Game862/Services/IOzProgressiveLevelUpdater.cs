/*
 * Holds one readable and writable boolean, IsNextLevelAchieved, that its holders share.
 */
namespace BB.Slots.Machines.Game862.Services
{
    internal interface IOzProgressiveLevelUpdater
    {
        bool IsNextLevelAchieved { get; set; }
    }
}
