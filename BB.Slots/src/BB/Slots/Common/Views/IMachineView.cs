/*
 * Machine view that looks up background groups by int id and raises events carrying the
 * IBackgroundGroupView when a group is shown or hidden.
 */
using System;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Views;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    public interface IMachineView : ISlotCityView
    {
        event Action<IBackgroundGroupView> BackgroundGroupShown;
        event Action<IBackgroundGroupView> BackgroundGroupHidden;

        IBackgroundGroupView GetBackgroundGroup(int id);
    }
}
