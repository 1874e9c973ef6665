/*
 * Builds the daily wheel view through the UI factory, using paths from the path provider. The
 * circle view is created first and then handed to the new wheel view through WithCircleView, whose
 * return value is what callers receive.
 */
using BB.Assets;
using BB.Features.DailyBonus;
using BB.Features.DailyWheel.Views;

namespace BB.Features.DailyWheel
{
    public class DailyWheelViewFactory : IDailyWheelViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IDailyBonusPathProvider _dailyBonusPathProvider;

        public DailyWheelViewFactory(IUiFactory uiFactory,
                                     IDailyBonusPathProvider dailyBonusPathProvider)
        {
            _uiFactory = uiFactory;
            _dailyBonusPathProvider = dailyBonusPathProvider;
        }

        public IDailyWheelView Create()
        {
            ICircleView circleView = _uiFactory.Create<ICircleView>(_dailyBonusPathProvider.CircleViewPath, true);
            return _uiFactory.Create<IDailyWheelView>(_dailyBonusPathProvider.WheelViewPath, true)
                             .WithCircleView(circleView);
        }
    }
}
