/*
 * Pools scroll items: get one by type, return it, or deinitialize the cache.
 */
using System;
using Monosyne.MVC;

namespace BB.UI.ModelView
{
    public interface IScrollItemCache : IDisposable
    {
        IScrollItem Get(Type type);
        void Return(IScrollItem item);
        void Deinitialize();
    }
}
