/*
 * Update channels: Test and Production are aliases of Tester and User, and None is 3.
 */
namespace lornerex.App.Server.Update.API
{
    public enum bbUpdateChannel
    {
        Tester = 0,
        Insider = 1,
        User = 2,
        Test = Tester,
        Production = User,
        None = 3,
    }
}
