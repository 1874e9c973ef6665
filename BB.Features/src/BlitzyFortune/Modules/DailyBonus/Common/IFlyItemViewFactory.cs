/*
 * Builds one fly item view of a caller-chosen type TView from an asset path and a per-item config.
 */
using BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Common
{
    internal interface IFlyItemViewFactory
    {
        TView Create<TView>(string path, FlyItemViewConfig flyItemViewConfig)
            where TView : IFlyItemView;
    }
}
