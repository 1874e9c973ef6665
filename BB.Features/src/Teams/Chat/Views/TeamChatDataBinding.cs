/*
 * Binds chat data types to the views that show them, and measures each row by filling a view with
 * that row's data. AddBind registers a data-to-view pairing and its view factory, and returns the
 * binding so calls can be chained.
 */
using System;
using BB.Features.Teams.Chat.Models;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene;

namespace BB.Features.Teams.Chat.Views
{
    public class TeamChatDataBinding : DataViewBindingEx
    {
        private TeamChatTableModel _dataModel;

        public void SetDataModel(TeamChatTableModel dataModel)
        {
            _dataModel = dataModel;
        }

        public TeamChatDataBinding AddBind<TDataType, TViewType>(Func<TViewType> viewFactoryFunc)
            where TViewType : IDataView<TDataType>
        {
            Bind<TDataType, TViewType>();
            RegisterViewFactory(viewFactoryFunc);
            return this;
        }

        public override Size SizeHint(Index index, Type dataType)
        {
            if (!index.IsValid)
            {
                return Size.Empty;
            }

            // Until SetDataModel is called, every valid row measures as Size.Empty.
            var data = _dataModel?.Data(index);
            if (data != null)
            {
                var context = CreateContextByType(DataTypeToItemType(dataType, index), index);
                // Data is set before ItemSize is read because the chat views compute ItemSize
                // inside SetData.
                SetDataInternal(context.ScrollItem, index, data);
                CacheItemContext(context);
                return context.ScrollItem.ItemSize;
            }

            return Size.Empty;
        }
    }
}
