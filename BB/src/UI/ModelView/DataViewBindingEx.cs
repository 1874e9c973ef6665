/*
 * Keeps the same data-type-to-view-type tables as DataViewBinding, but is built on
 * Monosyne.MVC.DataViewBinding, so it can be passed where that type is required, such as
 * ModelViewUtils.CreateTable. Bind and RegisterViewFactory fill the tables, and the overrides
 * answer the base class's lookups by exact runtime type.
 */
using System;
using System.Collections.Generic;
using Monosyne;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.UI.ModelView
{
    public class DataViewBindingEx : Monosyne.MVC.DataViewBinding
    {
        private readonly Dictionary<Type, Type> _dataTypeToViewType = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, Func<IScrollItem>> _viewFactory = new Dictionary<Type, Func<IScrollItem>>();
        private readonly Dictionary<Type, Action<IScrollItem, object, int>> _dataViewBinding = new Dictionary<Type, Action<IScrollItem, object, int>>();
        private readonly Dictionary<Type, Size> _sizeHints = new Dictionary<Type, Size>();

        /// <summary>
        /// Caches one size per data type regardless of index; the first call fetches or builds a
        /// view, reads ItemSize and hands the view back through CacheItemContext. The type must be
        /// bound, because the result's ScrollItem is read without a null check.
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
            // Throws on a second Bind for the same data type.
            _dataTypeToViewType.Add(dataType, viewType);

            _dataViewBinding.Add(dataType, (view, o, tag) => ((TViewType) view).SetData((TDataType) o, tag));
        }

        public void RegisterViewFactory<TViewType>(Func<TViewType> viewFactoryFunc) where TViewType : IScrollItem
        {
            var viewType = typeof(TViewType);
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
            // An unregistered view type gives null.
            return _viewFactory.TryGetValue(type, out viewFactoryFunc)
                ? viewFactoryFunc()
                : null;
        }

        protected override void SetDataInternal(IScrollItem so, Index index, object data, int role = 0)
        {
            var dataType = data.GetType();
            Action<IScrollItem, object, int> setDataFunc;
            // Matches data by exact runtime type; other types are ignored.
            if (_dataViewBinding.TryGetValue(dataType, out setDataFunc))
                setDataFunc(so, data, role);
        }
    }
}
