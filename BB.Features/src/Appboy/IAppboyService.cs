/*
 * Sets up Appboy user data from an AppboyInfo model.
 */
namespace BB.Features.Appboy
{
    public interface IAppboyService
    {
        void SetupUserData(AppboyInfo appboyInfo);
    }
}
