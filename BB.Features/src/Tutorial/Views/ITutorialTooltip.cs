/*
 * Tutorial tooltip view that yields a Unit result and implements ICancallable. It follows a
 * position read from a supplied function and hides asynchronously.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;
using System;
using System.Threading.Tasks;

namespace BB.Features.Tutorial.Views
{
    public interface ITutorialTooltip : IContentViewWithResult<Unit>, ICancallable
    {
        #region Public Methods

        void SetPositionSource(Func<Vector2D> source);

        Task HideAsync();

        #endregion
    }
}
