/*
 * Factory contract that builds the outer wheel view for an asset from wheel models, given whether
 * the elite wheel is unlocked.
 */
using BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models;
using BB.Features.BlitzyFortune.Modules.DailyWheel.Views;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Common {
    internal interface IDailyWheelViewFactory {
        IOuterWheelView CreateWheels(string asset, WheelsModel wheels, bool eliteUnlocked);
    }
}
