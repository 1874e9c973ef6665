/*
 * Keeps only a weak reference to the controller, so holding this result does not stop the
 * controller from being garbage collected. GetControllerOrDefault passes null as the fallback
 * value.
 */
using System;
using BB.MonosyneExt;

namespace BB.Controllers
{
    public class ControllerResultBase
    {
        private readonly WeakReference<ControllerBase> _weakReference;

        public ControllerResultBase(ControllerBase controller)
        {
            _weakReference = new WeakReference<ControllerBase>(controller);
        }

        public ControllerBase Controller => _weakReference.GetUnsafe();

        public ControllerBase GetControllerOrDefault()
        {
            return _weakReference.GetValueOrDefault(null);
        }
    }
}
