/*
 * Disposable component whose height is a float and whose data model arrives together with an MVC
 * data binding in a single call.
 */
using BB.Features.MapMilestones.Models;
using Monosyne.MVC;
using System;

namespace BB.Features.MapMilestones.Views
{
    public interface ICityStarsProgressViewComponent : IDisposable
    {
        float Height { get; }
        CityStarsProgressDataModel DataModel { get; }
        void SetDataBinding(CityStarsProgressDataModel model, IDataViewBinding binding);
    }
}
