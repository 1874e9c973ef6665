/*
 * Star gained popup with a Unit result and a settable text taking a name.
 */
namespace BB.Features.MapMilestones.Popups
{
    using BB.Assets;
    using Monosyne;

    public interface IMapMilestoneStarGainedPopup : IContentViewWithResult<Unit>
    {
        void SetText(string name);
    }
}
