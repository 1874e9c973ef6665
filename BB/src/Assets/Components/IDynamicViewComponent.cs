using System;

namespace BB.Assets.Components
{
    /// <summary>
    /// A part of a view whose content view is loaded when asked and dropped on Unload.
    /// </summary>
    public interface IDynamicViewComponent<TView> : IDisposable
    {
        void BeginLoad(Action<TView> onViewLoadedAction = null);

        void Unload();
    }
}
