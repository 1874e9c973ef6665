/*
 * Maps scroll-list data types to view types and fills views with data for DataViewBindingBase.
 * Bind records which view type shows a data type, plus a delegate that casts and calls the view's
 * SetData. RegisterViewFactory records how to build a view when the cache has none. Lookups use
 * the exact runtime type, so a subclass of a bound data type finds no view.
 */
using System;
using System.Collections.Generic;
using Monosyne;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Utils;

namespace BB.UI.ModelView
{
    public class DataViewBinding : DataViewBindingBase
    {
        private readonly Dictionary<Type, Type> _dataTypeToViewType = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, Func<IScrollItem>> _viewFactory = new Dictionary<Type, Func<IScrollItem>>();
        private readonly Dictionary<Type, Action<IScrollItem, object, int>> _dataViewBinding = new Dictionary<Type, Action<IScrollItem, object, int>>();


        private readonly Dictionary<Type, Size> _sizeHints = new Dictionary<Type, Size>();

        public DataViewBinding(IScrollItemCache cache = null) : base(cache)
        {
        }

        /// <summary>
        /// Measures once per data type: the first call takes a view from the cache or factory,
        /// reads ItemSize, stores it and returns the view to the cache. Later calls for any index
        /// return the stored size. The data type must be bound and a view must be obtainable, since
        /// ScrollItem is read without a null check.
        /// </summary>
        public override Size SizeHint(Index index, Type dataType)
        {
            if (dataType == null)
                return Size.Empty;
            Size size;
            if (_sizeHints.TryGetValue(dataType, out size)) return size;

            var view = CreateContextByType(DataTypeToItemType(dataType, index), index);
            size = view.ScrollItem.ItemSize;

            _sizeHints[dataType] = size;
            CacheItemContext(view);

            return size;
        }

        public void Bind<TDataType, TViewType>() where TViewType : IDataView<TDataType>
        {
            var dataType = typeof(TDataType);
            var viewType = typeof(TViewType);
            // Dictionary.Add throws if this data type is already bound.
            _dataTypeToViewType.Add(dataType, viewType);

            _dataViewBinding.Add(dataType, (view, o, tag) => ((TViewType) view).SetData((TDataType) o, tag));
        }

        public void RegisterViewFactory<TViewType>(Func<TViewType> viewFactoryFunc) where TViewType : IScrollItem
        {
            var viewType = typeof(TViewType);
            // Keyed by view type, which is what DataTypeToItemType returns.
            _viewFactory.Add(viewType, () => viewFactoryFunc());
        }

        protected override Type DataTypeToItemType(Type type, Index index)
        {
            Type result;
            return (type != null && _dataTypeToViewType.TryGetValue(type, out result))
                ? result
                : null;
        }

        protected override IScrollItem CreateItemByType(Type type)
        {
            Func<IScrollItem> viewFactoryFunc;
            return _viewFactory.TryGetValue(type, out viewFactoryFunc)
                ? viewFactoryFunc()
                : null;
        }

        protected override void SetDataInternal(IScrollItem so, Index index, object data, int role = 0)
        {
            var dataType = data.GetType();
            Action<IScrollItem, object, int> setDataFunc;
            // Unbound data types are silently ignored; role reaches the view as its tag.
            if (_dataViewBinding.TryGetValue(dataType, out setDataFunc))
                setDataFunc(so, data, role);
        }
    }
}
