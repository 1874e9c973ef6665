using BB.Features.SaveUpGame.Analytics;

namespace BB.Features.Craft.Common.Analytics
{
    /// <summary>
    /// Analytics events for the Craft game.
    /// </summary>
    internal interface ICraftAnalytics : ISaveUpAnalytics
    {
    }
}
