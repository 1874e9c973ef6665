/*
 * Play and FreeRound are aliases of Default and Free, giving five names for three values.
 */
namespace BB.Features.Quests
{
    public enum PlayButtonType
    {
        None,
        Default,
        Free,
        Play = Default,
        FreeRound = Free
    }
}
