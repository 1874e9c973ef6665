/*
 * Balance tile view that exposes its title component and its boost table component.
 */
using BB.Assets;

namespace BB.Features.Store.Tabs.Boosts.Views
{
    internal interface IBoostsBalanceTileView : IContentViewWithOverriddenSize
    {
        IBoostsBalanceTitleComponent TitleComponent { get; }
        IBoostsBalanceTileTableComponent TableComponent { get; }
    }
}
