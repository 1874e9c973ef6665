/*
 * Declares the entry point that reports a city, given by its numeric id, as unlocked.
 */
namespace BB.Features.City
{
    public interface IUnlockCityEventDispatcher
    {
        void UnlockCity(int id);
    }
}
