/*
 * Exposes one operation, Reset, for city collection achievements.
 */
namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services
{
    public interface ICityCollectionAchievementManager
    {
        void Reset();
    }
}
