/*
 * Preloader view that also implements IProgress<float>, so it receives progress through
 * Report(float), and raises CancelLoading.
 */
using System;

namespace BB.Slots.Common.Views
{
    public interface ISlotPreloaderView : ISlotCityView, IProgress<float>
    {
        event Action CancelLoading;
    }
}
