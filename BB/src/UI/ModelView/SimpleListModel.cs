/*
 * Exposes a wrapped list model as IReadOnlyList: Count is RowsCount, and the indexer reads Data at
 * Index(index) and casts it to T.
 */
using System.Collections.Generic;
using Monosyne.MVC;

namespace BB.UI.ModelView
{
    public class SimpleListModel<T> : WrappedListModel<T>, IReadOnlyList<T>
    {
        public SimpleListModel(IList<T> dataList) : base(dataList, 1)
        {
        }


        public int Count => RowsCount;

        public T this[int index] => (T) Data(new Index(index));
    }
}
