/*
 * Tells apart a set change made during initialization from one made by navigation.
 */
namespace BB.Features.Albums.Common.Layout.Set.Controllers
{
    internal enum ChangeSetMode
    {
        Initialization,

        Navigation
    }
}
