/*
 * A data binding that measures rows by filling a real scroll item with the model's data and
 * reading back its size. AddBind registers a data-to-view mapping together with its view factory
 * and returns the binding so calls can be chained. SizeHint returns an empty size until
 * SetDataModel has supplied a model that has data at the index.
 */
using BB.Features.Bsn.Nfc.Models;
using BB.UI.ModelView;
using System;
using Monosyne;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Bsn.Nfc.Views
{
    public class NewFriendCenterDataBinding : DataViewBindingEx
    {
        private NewFriendsCenterDataModel _dataModel;

        public void SetDataModel(NewFriendsCenterDataModel dataModel)
        {
            _dataModel = dataModel;
        }

        public NewFriendCenterDataBinding AddBind<TDataType, TViewType>(Func<TViewType> viewFactoryFunc)
                   where TViewType : IDataView<TDataType>
        {
            Bind<TDataType, TViewType>();
            RegisterViewFactory(viewFactoryFunc);
            return this;
        }

        /// <summary>
        /// The size comes from an actual item. A context is created for the item type mapped from
        /// dataType, filled with the data, and cached. Its ItemSize is returned. An invalid index,
        /// a missing model or null data gives Size.Empty.
        /// </summary>
        public override Size SizeHint(Index index, Type dataType)
        {
            if (!index.IsValid)
            {
                return Size.Empty;
            }

            object data = _dataModel?.GetData(index);
            if (data != null)
            {
                ScrollItemContext context = CreateContextByType(DataTypeToItemType(dataType, index), index);
                SetDataInternal(context.ScrollItem, index, data, 0);
                // The context is cached after it has been filled, so the stored item already holds
                // this index's data.
                CacheItemContext(context);
                return context.ScrollItem.ItemSize;
            }

            return Size.Empty;
        }
    }
}
