using BB.App.Map.Labels;
using BB.Features.Decoration;

namespace BB.App.Map.Views.Labels
{
    /// <summary>
    /// A city label with collection progress, tier and decoration.
    /// </summary>
    public interface IAchievementsView : ILabelView, IDecorationView, ICollectionsLabelUpdater
    {
    }
}
