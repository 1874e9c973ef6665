/*
 * Wheel scene view that takes parameters, raises Accept, exposes a balance placeholder node and
 * ends with a wheel result.
 */
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Features.WheelOfOffers.Views
{
    public interface IWheelSceneView : IContentViewWithResult<WheelOfOffersResult>
    {
        event System.Action Accept;
        ContainerNode BalancePlaceholder { get; }
        
        void SetData(WheelSceneView.Parameters parameters);
    }

    public enum WheelOfOffersResult
    {
        None = 0,
        Accept,
        Decline,
        Skip
    }
}
