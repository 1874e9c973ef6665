/*
 * Holds the shared flow for binding list data to reusable views. Subclasses map a data type to a
 * view type, build views and push data. This class takes views from the cache first, checks a
 * view's type before filling it, and returns views to the cache. CreateContextByType,
 * CacheItemContext, Deinitialize and Dispose all need a cache to be set.
 */
using System;
using Monosyne;
using Core.Utils;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.UI.ModelView
{
    public abstract class DataViewBindingBase : Disposable, IDataViewBinding
    {
        private IScrollItemCache _cache;

        protected abstract Type DataTypeToItemType(Type type, Index index);
        protected abstract IScrollItem CreateItemByType(Type type);
        protected abstract void SetDataInternal(IScrollItem so, Index index, object data, int role = 0);

        protected DataViewBindingBase(IScrollItemCache scrollItemCache)
        {
            Cache = scrollItemCache;
        }

        public event Action<IScrollItem, Size> ItemSizeChanged;

        protected IScrollItemCache Cache
        {
            set { _cache = value; }
        }

        public virtual Size SizeHint(Index index, Type dataType)
        {
            return Size.Empty;
        }

        /// <summary>
        /// Null data passes a null type to DataTypeToItemType; if that yields no view type, the
        /// context has no scroll item and no data is set.
        /// </summary>
        public ScrollItemContext CreateItemContext(Index index, object data)
        {
            Type actualType = data?.GetType();
            var itemType = DataTypeToItemType(actualType, index);
            var context = CreateContextByType(itemType, index);
            if (context.ScrollItem != null)
                SetData(index, context.ScrollItem, data);
            return context;
        }

        /// <summary>
        /// Returns true only when the item's exact runtime type equals the view type bound to the
        /// data's type. A null item, null data or a type mismatch leaves the item untouched.
        /// </summary>
        public bool SetData(Index index, IScrollItem item, object data, int role = 0)
        {
            var resultWasSet = false;
            if (item != null && data != null)
            {
                var dataType = data.GetType();
                var itemType = DataTypeToItemType(dataType, index);
                if (item.GetType() == itemType)
                {
                    SetDataInternal(item, index, data, role);
                    resultWasSet = true;
                }
            }

            return resultWasSet;
        }

        public void CacheItemContext(ScrollItemContext context)
        {
            var scrollItem = context.ScrollItem;
            if (scrollItem == null)
                return;
            context.SetOrder(0);
            _cache.Return(scrollItem);
        }

        public void Initialize()
        {
        }

        public void Deinitialize()
        {
            _cache.Deinitialize();
        }

        protected override void Dispose(bool disposing)
        {
            // The cache is disposed only when disposing is true.
            if (disposing)
                _cache.Dispose();
        }

        protected ScrollItemContext CreateContextByType(Type type, Index index)
        {
            IScrollItem scrollItem = null;
            if (type != null)
                scrollItem = _cache.Get(type) ?? CreateItemByType(type);
            return new ScrollItemContext(index, scrollItem);
        }

        protected void OnChangeContentSize(IScrollItem so, Size size)
        {
            if (ItemSizeChanged != null)
                ItemSizeChanged(so, size);
        }
    }
}
