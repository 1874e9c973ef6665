/*
 * Attaches control component holders, one by one or all within a container node, then starts and
 * stops fast-forwarding them. Started carries a float, Stopped carries nothing, and the manager is
 * IDisposable.
 */
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Utils
{
    public interface IFastForwardManager : IDisposable
    {
        #region Public Methods

        void Attach(params IControlComponentHolder[] holder);

        void AttachAll(ContainerNode node);

        void Start();

        void Stop();

        #endregion

        #region Public Events

        event Action<float> Started;

        event Action Stopped;

        #endregion
    }
}
