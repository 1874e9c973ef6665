/*
 * Map milestone rules popup with a Unit result, exposing a rules slider component.
 */
namespace BB.Features.MapMilestones.Views
{
    using BB.Assets;
    using BB.Features.Views.Components;
    using Monosyne;

    internal interface IMapMilestoneRulesPopupView : IContentViewWithResult<Unit>
    {
        IRulesSliderComponent RulesSliderComponent { get; }
    }
}
