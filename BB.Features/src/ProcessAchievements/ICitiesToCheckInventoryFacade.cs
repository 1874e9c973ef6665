/*
 * Tracks city ids through two marks, processed and handled. Unprocessed cities are read as an
 * array; unhandled cities are taken one at a time.
 */
namespace BB.Features.ProcessAchievements
{
    public interface ICitiesToCheckInventoryFacade
    {
        void Add(int cityId);
        int[] GetUnprocessedCities();
        void MarkAsProcessed(int cityId);
        bool TryGetUnhandledCity(out int cityId);
        void MarkAsHandled(int cityId);
    }
}
