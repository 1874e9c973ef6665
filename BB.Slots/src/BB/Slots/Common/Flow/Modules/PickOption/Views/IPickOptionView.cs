/*
 * A cancellable content view with a Unit result. It is configured fluently through WithOptions and
 * raises Selected with itself and the chosen int.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Slots.Common.Flow.Modules.PickOption.Data;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.PickOption.Views
{
    public interface IPickOptionView : IContentViewWithResult<Unit>, ICancallable
    {
        IPickOptionView WithOptions(PickOptionData data);
        
        event Action<IPickOptionView, int> Selected;
    }
}
