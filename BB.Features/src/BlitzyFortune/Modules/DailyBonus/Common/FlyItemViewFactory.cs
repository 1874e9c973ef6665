/*
 * Creates a fly-item view of the requested type from an asset path through the UI factory, then
 * copies that item's flight settings from its config onto the view before returning it.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Common
{
    
    internal class FlyItemViewFactory : IFlyItemViewFactory
    {
        private readonly IUiFactory _uiFactory;

        public FlyItemViewFactory(IUiFactory uiFactory)
        {
            _uiFactory = uiFactory;
        }

        public TView Create<TView>(string path, FlyItemViewConfig flyItemViewConfig) where TView : IFlyItemView
        {
            var view = _uiFactory.Create<TView>(path, true);
            view.BezierPointSegmentLengthCoefficient = flyItemViewConfig.BezierPointSegmentLengthCoefficient;
            view.BezierPointSegmentRotationAngle = flyItemViewConfig.BezierPointSegmentRotationAngle;
            view.FlyDurationMs = flyItemViewConfig.FlyDurationMs;
            // Rotation is applied through a method call, while the other settings are assigned as
            // properties.
            view.Rotate(flyItemViewConfig.RotationAngle);

            return view;
        }
    }
}
