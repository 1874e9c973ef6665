// Stand-in for the Monosyne game engine: table models, their indexes and the binding of data to scroll items.
using System;
using System.Collections.Generic;
using System.Linq;
using Monosyne.Components;

namespace Monosyne.MVC
{
    /// <summary>A cell of a table model.</summary>
    public struct Index : IEquatable<Index>
    {
        public Index(int row, int column = 0)
        {
            Row = row;
            Column = column;
        }


        public int Row { get; }

        public int Column { get; }

        public bool IsValid => Row >= 0 && Column >= 0;

        public static bool operator ==(Index a, Index b) => a.Equals(b);

        public static bool operator !=(Index a, Index b) => !a.Equals(b);

        public bool Equals(Index other) => Row == other.Row && Column == other.Column;

        public override bool Equals(object obj) => obj is Index other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(Row, Column);

        public override string ToString() => $"({Row}, {Column})";

        public static readonly Index Zero = new Index(0);
    }


    /// <summary>An index with the rectangle its item takes in the table.</summary>
    public struct VisualIndex
    {
        public VisualIndex(Index index, RectangleF rect)
        {
            Index = index;
            VisualRect = rect;
        }


        public Index Index { get; }

        public RectangleF VisualRect;
    }


    /// <summary>An item a table shows for an index: its views and size.</summary>
    public interface IScrollItem : IDisposable
    {
        IReadOnlyList<GameComponent> Views { get; }

        Size ItemSize { get; }
    }


    /// <summary>A scroll item with the index it is made for.</summary>
    public class ScrollItemContext
    {
        public ScrollItemContext()
        {
        }


        public ScrollItemContext(Index index, IScrollItem scrollItem)
        {
            Index = index;
            ScrollItem = scrollItem;
        }


        public Index Index { get; }

        public IScrollItem ScrollItem { get; }

        public int Order { get; private set; }

        public void SetOrder(int order) => Order = order;
    }


    /// <summary>Data in rows and columns.</summary>
    public interface IDataModel
    {
        event Action<int, int> RowsInserted;

        event Action<int, int> RowsRemoved;

        int RowsCount { get; }

        int ColumnsCount { get; }

        object Data(Index index);

        Index Index(int row, int column) => new Index(row, column);

        void Invalidate(int role = 0, bool keepOffset = false, bool animated = false);
    }


    /// <summary>Makes and fills the scroll items of a table.</summary>
    public interface IDataViewBinding : IDisposable
    {
        event Action<IScrollItem, Size> ItemSizeChanged;

        Size SizeHint(Index index, Type dataType);

        ScrollItemContext CreateItemContext(Index index, object data);

        bool SetData(Index index, IScrollItem item, object data, int role = 0);

        void CacheItemContext(ScrollItemContext context);

        void Initialize();

        void Deinitialize();
    }


    /// <summary>
    /// A binding of data types to scroll item types: subclasses say which item type shows a data
    /// type, how to make an item and how to fill it.
    /// </summary>
    public abstract class DataViewBinding : IDataViewBinding
    {
        private readonly Dictionary<Type, Stack<IScrollItem>> _cache = new Dictionary<Type, Stack<IScrollItem>>();


        public event Action<IScrollItem, Size> ItemSizeChanged;


        public virtual Size SizeHint(Index index, Type dataType) => Size.Empty;


        public ScrollItemContext CreateItemContext(Index index, object data)
        {
            ScrollItemContext context = CreateContextByType(DataTypeToItemType(data?.GetType(), index), index);
            if (context.ScrollItem != null)
            {
                SetData(index, context.ScrollItem, data);
            }

            return context;
        }


        public bool SetData(Index index, IScrollItem item, object data, int role = 0)
        {
            if (item == null || data == null || item.GetType() != DataTypeToItemType(data.GetType(), index))
            {
                return false;
            }

            SetDataInternal(item, index, data, role);
            return true;
        }


        /// <summary>Keeps the context's item for reuse by the next context of its type.</summary>
        public void CacheItemContext(ScrollItemContext context)
        {
            if (context.ScrollItem == null)
            {
                return;
            }

            Type type = context.ScrollItem.GetType();
            if (!_cache.TryGetValue(type, out Stack<IScrollItem> items))
            {
                items = new Stack<IScrollItem>();
                _cache[type] = items;
            }

            items.Push(context.ScrollItem);
        }


        public void Initialize()
        {
        }


        public void Deinitialize()
        {
        }


        public void Dispose()
        {
            foreach (IScrollItem item in _cache.Values.SelectMany(s => s))
            {
                item.Dispose();
            }

            _cache.Clear();
        }


        protected ScrollItemContext CreateContextByType(Type type, Index index)
        {
            IScrollItem item = null;
            if (type != null)
            {
                item = _cache.TryGetValue(type, out Stack<IScrollItem> items) && items.Count > 0 ? items.Pop() : CreateItemByType(type);
            }

            return new ScrollItemContext(index, item);
        }


        protected void OnItemSizeChanged(IScrollItem item, Size size) => ItemSizeChanged?.Invoke(item, size);

        protected abstract Type DataTypeToItemType(Type dataType, Index index);

        protected abstract IScrollItem CreateItemByType(Type itemType);

        protected abstract void SetDataInternal(IScrollItem item, Index index, object data, int role);
    }


    /// <summary>
    /// A table model: subclasses give the counts and the data; changes are announced with
    /// <see cref="OnDataChanged"/>, <see cref="OnRowsInserted"/> and <see cref="OnRowsRemoved"/>.
    /// </summary>
    public abstract class AbstractTableModel : IDataModel
    {
        /// <summary>Which roles of the data changed, as bits.</summary>
        [Flags]
        public enum ModelDataChangedRoles
        {
            None = 0,
            Data = 1,
            Type = 2,
            Order = 4
        }


        public static class Roles
        {
            public const int Data = 0;

            public const int Type = 1;

            public const int Order = 2;
        }


        public event Action<int, int> RowsInserted;

        public event Action<int, int> RowsRemoved;

        public event Action<Index, Index, int> DataChanged;

        public event Action<int> Invalidated;


        public abstract int RowsCount { get; }

        public virtual int ColumnsCount => 1;

        public abstract object Data(Index index);

        public virtual Type TypeRole(Index index) => Data(index)?.GetType();

        public virtual int OrderRole(Index index) => 0;

        public virtual int GetLinearIndex(Index index) => index.Row * global::System.Math.Max(1, ColumnsCount) + index.Column;

        public Index CreateIndex(int row, int column = 0) => new Index(row, column);

        public Index Index(int row, int column) => CreateIndex(row, column);

        /// <summary>Asks views to read the whole model again.</summary>
        public void Invalidate(int role = 0, bool keepOffset = false, bool animated = false) => Invalidated?.Invoke(role);

        public bool InsertRow(int row) => InsertRows(row, 1);


        public bool InsertRows(int row, int count)
        {
            if (!DoInsertRows(row, count))
            {
                return false;
            }

            OnRowsInserted(row, count);
            return true;
        }


        public bool RemoveRow(int row)
        {
            if (!DoRemoveRows(row, 1))
            {
                return false;
            }

            OnRowsRemoved(row, 1);
            return true;
        }


        public bool InsertColumn(int column) => DoInsertColumns(column, 1);

        public bool RemoveColumn(int column) => DoRemoveColumns(column, 1);

        protected void OnDataChanged(Index from, Index to, int role) => DataChanged?.Invoke(from, to, role);

        protected void OnDataChanged(Index from, Index to, ModelDataChangedRoles roles) => DataChanged?.Invoke(from, to, (int) roles);

        /// <summary>The form with the changed length; the rows are rebound (role 0).</summary>
        protected void OnDataChanged(Index from, Index to, int length, int role = 0) => DataChanged?.Invoke(from, to, role);

        protected void OnRowsInserted(int row, int count) => RowsInserted?.Invoke(row, count);

        protected void OnRowsRemoved(int row, int count) => RowsRemoved?.Invoke(row, count);

        protected virtual object DataInternal(Index index) => Data(index);

        protected virtual bool DoInsertRows(int row, int count) => false;

        protected virtual bool DoRemoveRows(int row, int count) => false;

        protected virtual bool DoInsertColumns(int column, int count) => false;

        protected virtual bool DoRemoveColumns(int column, int count) => false;
    }
}
