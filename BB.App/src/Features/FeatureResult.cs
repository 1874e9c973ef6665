/*
 * Result that returns to the Bingo map for the given controller.
 */
using BB.App.Map;
using BB.Controllers;

namespace BB.App.Features
{
    public class FeatureResult : ReturnToMapResultBase
    {
        public FeatureResult(ControllerBase controller)
            : base(MapType.Bingo, controller)
        {
        }
    }
}
