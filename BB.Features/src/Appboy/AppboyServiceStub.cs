/*
 * Implements IAppboyService with no effect: SetupUserData accepts the info and does nothing.
 */
namespace BB.Features.Appboy
{
    public class AppboyServiceStub : IAppboyService
    {
        public void SetupUserData(AppboyInfo appboyInfo)
        {
        }
    }
}
