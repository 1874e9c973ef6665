// Stand-in for the Monosyne game engine: widgets (buttons, check boxes, progress bars, scroll areas, tables). Touches are handled; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Glyph;
using Monosyne.MVC;
using Monosyne.Scene;
using Index = Monosyne.MVC.Index;

namespace Monosyne.Scene.V3.Widgets
{
    /// <summary>Named properties of a node type, for animations that set them.</summary>
    public class PropertyMap
    {
        private readonly Dictionary<string, Delegate> _setters = new Dictionary<string, Delegate>();


        public void Register<TNode, TValue>(string name, Action<TNode, TValue> setter, Func<TNode, TValue> getter, TValue defaultValue = default)
        {
            _setters[name] = setter;
        }


        public IEnumerable<string> Names => _setters.Keys;
    }


    /// <summary>
    /// A node that takes touches: a touch inside its touchable area goes to <see cref="OnTouch"/>
    /// and raises <see cref="TouchEvent"/>; every event it handles raises <see cref="EventOccured"/>.
    /// </summary>
    public class WidgetNode : ControlNode
    {
        private WidgetState _widgetState = WidgetState.Normal;
        private bool _checked;


        public WidgetNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public event Action<WidgetNode, AbstractTouchEvent> TouchEvent;

        public event Action<WidgetNode, Event> EventOccured;

        public event Action<int> StateChanged;


        /// <summary>The area that takes touches, in the node's space; empty means the bounds.</summary>
        public Rectangle TouchableArea;

        public bool AcceptTouch { get; set; } = true;

        public bool Hover { get; set; }

        public ToggleMode ToggleMode { get; set; }

        public ColorOptions ColorOptions { get; set; }


        public WidgetState WidgetState
        {
            get => _widgetState;
            set
            {
                if (_widgetState != value)
                {
                    _widgetState = value;
                    StateChanged?.Invoke((int) _widgetState);
                }
            }
        }


        public bool Disabled
        {
            get => WidgetState == WidgetState.Disabled;
            set => WidgetState = value ? WidgetState.Disabled : WidgetState.Normal;
        }


        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    StateChanged?.Invoke((int) _widgetState);
                }
            }
        }


        public static PropertyMap RegisterProperties(PropertyMap map) => map;

        public virtual PropertyMap GetPropertyMap() => new PropertyMap();


        public override bool IsInPoint(Vector2D worldPoint)
        {
            Vector2D local = CalculateWorldToLocal(worldPoint);
            Rectangle area = TouchableArea.IsEmpty() ? BoundingRect : TouchableArea;
            return Visible && area.Contains(local);
        }


        public override void DispatchEvent(Event e)
        {
            if (BlockEvents)
            {
                return;
            }

            ProcessEvent(e);
            if (!e.IsAccepted)
            {
                ProceedToChildren(e);
            }
        }


        /// <summary>Handles an event addressed to this widget: touches inside it go to <see cref="OnTouch"/>.</summary>
        public virtual void ProcessEvent(Event e)
        {
            if (e is AbstractTouchEvent touch && AcceptTouch && !Disabled && IsInPoint(touch.Touch.Location))
            {
                OnTouch(touch);
                TouchEvent?.Invoke(this, touch);
            }

            EventOccured?.Invoke(this, e);
        }


        public override void Update(GameTime gameTime) => base.Update(gameTime);


        protected virtual void ProceedToChildren(Event e) => base.DispatchEvent(e);


        protected virtual void OnTouch(AbstractTouchEvent e)
        {
        }
    }


    /// <summary>A widget that raises <see cref="Clicked"/> when a touch ends on it.</summary>
    public abstract class AbstractButtonNode : WidgetNode
    {
        protected AbstractButtonNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public event Action Clicked;


        /// <summary>Clicks the button as a touch would: toggles it in toggle mode and raises Clicked.</summary>
        public void DoClick()
        {
            if (Disabled)
            {
                return;
            }

            if (ToggleMode == ToggleMode.Toggle)
            {
                Checked = !Checked;
            }

            Clicked?.Invoke();
        }


        protected override void OnTouch(AbstractTouchEvent e)
        {
            if (e is UpEvent)
            {
                e.Accept();
                DoClick();
            }
        }
    }


    public class ButtonNode : AbstractButtonNode
    {
        public ButtonNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }

        public ButtonNode(Game game, ToggleMode toggleMode) : base(game)
        {
            ToggleMode = toggleMode;
        }
    }


    public class CheckBoxNode : ButtonNode
    {
        public CheckBoxNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
            ToggleMode = ToggleMode.Toggle;
        }
    }


    /// <summary>A value between a minimum and a maximum.</summary>
    public class NumericModel
    {
        private float _value;


        public event Action<float> ValueChanged;


        public float Min { get; set; }

        public float Max { get; set; } = 1f;


        public float Value
        {
            get => _value;
            set
            {
                float clamped = MathF.Max(Min, MathF.Min(Max, value));
                if (_value != clamped)
                {
                    _value = clamped;
                    ValueChanged?.Invoke(clamped);
                }
            }
        }


        public void SetValues(float min, float value, float max)
        {
            Min = min;
            Max = max;
            Value = value;
        }


        /// <summary>The minimum, the new value and the maximum, each time the value changes.</summary>
        public event Action<float, float, float> ValueChange
        {
            add => ValueChanged += _valueChangeHandlers[value] = v => value(Min, v, Max);
            remove
            {
                if (_valueChangeHandlers.Remove(value, out Action<float> handler))
                {
                    ValueChanged -= handler;
                }
            }
        }

        private readonly System.Collections.Generic.Dictionary<Action<float, float, float>, Action<float>> _valueChangeHandlers =
            new System.Collections.Generic.Dictionary<Action<float, float, float>, Action<float>>();
    }


    /// <summary>Shows a numeric value; raises ValueChange when it changes.</summary>
    public class ProgressBarNode : WidgetNode
    {
        public ProgressBarNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
            Numeric.ValueChanged += v => ValueChange?.Invoke(v);
        }


        public event Action<float> ValueChange;


        public NumericModel Numeric { get; } = new NumericModel();


        /// <summary>Completes when the value reaches <paramref name="progress"/>.</summary>
        public Task WaitForProgressAsync(float progress)
        {
            if (Numeric.Value >= progress)
            {
                return Task.CompletedTask;
            }

            var completion = new TaskCompletionSource<bool>();
            Action<float> handler = null;
            handler = value =>
            {
                if (value >= progress)
                {
                    ValueChange -= handler;
                    completion.TrySetResult(true);
                }
            };
            ValueChange += handler;
            return completion.Task;
        }
    }


    /// <summary>The numbers of a scroll bar: where the content is and how much shows.</summary>
    public class NumericBar
    {
        public float ContentPosition { get; set; }

        public float ContentSize { get; set; }

        public float PageSize { get; set; }


        public void SetContentParameters(float contentPosition, float contentSize, float pageSize)
        {
            ContentPosition = contentPosition;
            ContentSize = contentSize;
            PageSize = pageSize;
        }

        /// <summary>The page size a bar starts with before its content is known.</summary>
        public float MinDefaultVirtualPageSize { get; set; } = 1f;

        public void SetVirtualContentParameters(float contentSize, float pageSize)
        {
            ContentSize = contentSize;
            PageSize = pageSize;
        }

        /// <summary>Whether the content is larger than the page, so there is something to scroll.</summary>
        public bool HasScrollingContent() => ContentSize > PageSize;
    }


    public abstract class AbstractScrollBarNode : WidgetNode
    {
        protected AbstractScrollBarNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public event Action<float> Dragging;


        public NumericBar NumericBar { get; } = new NumericBar();

        public ScrollBarHideBehavior HideBehavior { get; set; }

        public ScrollBarStyle Style { get; set; }

        public Direction Direction { get; set; }

        public void Show() => HideBehavior?.Show();

        public void Hide() => HideBehavior?.Hide();

        protected void OnDragging(float position) => Dragging?.Invoke(position);

        /// <summary>Asks the bar to lay itself out again; the stand-in draws nothing.</summary>
        public void Invalidate()
        {
        }
    }


    public class SpriteScrollBarNode : SpriteContentScrollBarNode
    {
        public SpriteScrollBarNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }


        public Renderers.AbstractSpriteRenderer SpriteRenderer { get; } = new Renderers.AbstractSpriteRenderer();
    }


    /// <summary>The base of the sprite scroll bars: the inventory's achievement lists take their bar under this type.</summary>
    public class SpriteContentScrollBarNode : AbstractScrollBarNode
    {
        public SpriteContentScrollBarNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }
    }


    /// <summary>Tells taps from drags.</summary>
    public abstract class TapBehaviour
    {
        public event Action<Vector2D> PointTouch;

        public event Action<Vector2D> PointTouchUp;


        public float Threshold { get; set; }


        public virtual void OnDown(Vector2D point)
        {
        }


        public virtual void OnMove(Vector2D start, Vector2D end)
        {
        }


        public virtual void OnUp(Vector2D point)
        {
        }


        public virtual void OnCancel(Vector2D point)
        {
        }


        protected void RaisePointTouch(Vector2D point) => PointTouch?.Invoke(point);

        protected void RaisePointTouchUp(Vector2D point) => PointTouchUp?.Invoke(point);
    }


    /// <summary>A touch that goes up within the threshold (squared distance) of where it went down is a tap.</summary>
    public class DefaultTapBehaviour : TapBehaviour
    {
        private Vector2D? _down;


        public override void OnDown(Vector2D point)
        {
            _down = point;
            RaisePointTouch(point);
        }


        public override void OnMove(Vector2D start, Vector2D end)
        {
            Vector2D delta = end - start;
            if (delta.X * delta.X + delta.Y * delta.Y > Threshold)
            {
                _down = null;
            }
        }


        public override void OnUp(Vector2D point)
        {
            if (_down.HasValue)
            {
                RaisePointTouchUp(point);
            }

            _down = null;
        }


        public override void OnCancel(Vector2D point) => _down = null;
    }


    /// <summary>
    /// A widget that shows a part (the viewport) of a larger content and scrolls it with its
    /// scroll behaviour.
    /// </summary>
    public class ScrollAreaNode : WidgetNode
    {
        private Size _viewportSize;


        public ScrollAreaNode(Game game, Size contentSize = default, int sortingLayer = 0) : base(game, sortingLayer)
        {
            ContentView = new ContainerNode(game) { BoundingRect = new Rectangle(contentSize) };
            AddChild(ContentView);
            ScrollBehaviour = new BounceableScrollBehavior(FramePulse);
            ScrollToBehaviour = new InterpolateScrollToBehavior(FramePulse);
            TapBehaviour = new DefaultTapBehaviour();
        }


        public event Action<Vector2D> Scroll;


        public ContainerNode ContentView { get; }

        public TapBehaviour TapBehaviour { get; set; }

        public AbstractScrollBarNode VerticalBar { get; set; }

        public AbstractScrollBarNode HorizontalBar { get; set; }

        public float WheelSensitivity { get; set; } = 1f;

        public Monosyne.Input.PointerType HoverPointerType { get; set; }

        public SizeMode SizeMode { get; set; }


        public Monosyne.Scene.ScrollBehavior ScrollBehaviour
        {
            get => _scrollBehaviour;
            set
            {
                if (_scrollBehaviour != null)
                {
                    _scrollBehaviour.ChangePosition -= OnScrollPositionChanged;
                }

                _scrollBehaviour = value;
                if (_scrollBehaviour != null)
                {
                    _scrollBehaviour.ChangePosition += OnScrollPositionChanged;
                }
            }
        }


        public ScrollToBehavior ScrollToBehaviour
        {
            get => _scrollToBehaviour;
            set
            {
                if (_scrollToBehaviour != null)
                {
                    _scrollToBehaviour.ChangePosition -= OnScrollPositionChanged;
                }

                _scrollToBehaviour = value;
                if (_scrollToBehaviour != null)
                {
                    _scrollToBehaviour.ChangePosition += OnScrollPositionChanged;
                }
            }
        }


        private Monosyne.Scene.ScrollBehavior _scrollBehaviour;
        private ScrollToBehavior _scrollToBehaviour;


        public Size ViewportSize
        {
            get => _viewportSize;
            set
            {
                _viewportSize = value;
                ViewPortChanging(value);
            }
        }


        public Size ContentSize
        {
            get => ContentView.BoundingRect.Size();
            set
            {
                ContentView.BoundingRect = new Rectangle(value);
                ContentChanging(value);
            }
        }


        /// <summary>The content's offset; it is the negated scroll position.</summary>
        public Vector2D ContentOffset
        {
            get => ContentView.TransformModel.Position;
            set => ContentView.TransformModel.Position = value;
        }


        public void AddContent(AbstractNode item)
        {
            if (item != null)
            {
                ContentView.AddChild(item);
            }
        }


        public void RemoveContent(AbstractNode item, ComponentRemoveMode mode = ComponentRemoveMode.Detach) => ContentView.RemoveChild(item, mode);


        public void ScrollTo(Vector2D offset)
        {
            ScrollBehaviour?.Cancel();
            if (ScrollToBehaviour == null)
            {
                ContentOffset = offset;
            }
            else
            {
                ScrollToBehaviour.Begin(ContentOffset, offset);
            }
        }


        protected virtual void ViewPortChanging(in Size size) => ScrollBehaviour?.SetParams(in size, ContentSize);


        protected virtual void ContentChanging(in Size size) => ScrollBehaviour?.SetParams(in _viewportSize, in size);


        private void OnScrollPositionChanged(Vector2D position)
        {
            ContentOffset = position;
            Scroll?.Invoke(position);
        }
    }


    /// <summary>
    /// A scroll area that shows a table model: one item (made by the binding) per visible index,
    /// laid out in rows and columns of the default or the binding's size.
    /// </summary>
    public class TableNode : ScrollAreaNode
    {
        private readonly Dictionary<Index, ScrollItemContext> _items = new Dictionary<Index, ScrollItemContext>();
        private readonly Dictionary<int, int> _columnWidths = new Dictionary<int, int>();
        private IDataModel _dataModel;
        private Rectangle _padding;


        public TableNode(Game game, IDataViewBinding binding = null, int sortingLayer = 0) : base(game, default, sortingLayer)
        {
            Binding = binding;
        }


        public event Action<Index> IndexTouch;

        public event Action<Index> IndexTouchUp;


        public IDataViewBinding Binding { get; set; }

        public int DefaultColumnWidth { get; set; }

        public int DefaultRowHeight { get; set; }

        public Monosyne.Utils.ResizeMode DefaultRowResizeMode { get; set; }

        public Monosyne.Utils.ResizeMode DefaultColumnResizeMode { get; set; }

        public IReadOnlyCollection<ScrollItemContext> CurrentVisibleItems => _items.Values;


        public IDataModel DataModel
        {
            get => _dataModel;
            set
            {
                _dataModel = value;
                OnModelChanged();
            }
        }


        public void SetPadding(int left, int top, int right, int bottom) => _padding = new Rectangle(left, top, right, bottom);

        public void SetColumnWidth(int column, int width) => _columnWidths[column] = width;

        public int ColumnWidth(int column) => _columnWidths.TryGetValue(column, out int width) ? width : DefaultColumnWidth;

        public int RowHeight(int row) => DefaultRowHeight;

        public int RowVisualPos(int row) => _padding.Y + Enumerable.Range(0, global::System.Math.Max(0, row)).Sum(RowHeight);

        public int ColumnVisualPos(int column) => _padding.X + Enumerable.Range(0, global::System.Math.Max(0, column)).Sum(ColumnWidth);

        public RectangleF VisualRect(Index index) => new RectangleF(ColumnVisualPos(index.Column), RowVisualPos(index.Row), ColumnWidth(index.Column), RowHeight(index.Row));


        public int RowAt(float y)
        {
            int height = global::System.Math.Max(1, DefaultRowHeight);
            return global::System.Math.Max(0, (int) ((y - _padding.Y) / height));
        }


        public int ColumnAt(float x)
        {
            int width = global::System.Math.Max(1, DefaultColumnWidth);
            return global::System.Math.Max(0, (int) ((x - _padding.X) / width));
        }


        /// <summary>The indexes whose items are made, in row then column order.</summary>
        public virtual List<VisualIndex> VisibleIndexes()
        {
            return _items.Keys.OrderBy(i => i.Row).ThenBy(i => i.Column).Select(i => new VisualIndex(i, VisualRect(i))).ToList();
        }


        /// <summary>Makes the items again after the model changed.</summary>
        protected virtual void EndUpdateContent() => OnModelChanged();


        protected virtual void OnModelChanged()
        {
            foreach (ScrollItemContext context in _items.Values)
            {
                context.ScrollItem.Dispose();
            }

            _items.Clear();
            ContentView.RemoveAllChildren();
            if (_dataModel == null || Binding == null)
            {
                return;
            }

            int columns = global::System.Math.Max(1, _dataModel.ColumnsCount);
            for (int row = 0; row < _dataModel.RowsCount; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    var index = new Index(row, column);
                    ScrollItemContext context = Binding.CreateItemContext(index, _dataModel.Data(index));
                    if (context?.ScrollItem == null)
                    {
                        continue;
                    }

                    _items[index] = context;
                    foreach (AbstractNode view in context.ScrollItem.Views.OfType<AbstractNode>())
                    {
                        ContentView.AddChild(view);
                    }
                }
            }
        }


        protected virtual void DoIndexTouch(Index index) => IndexTouch?.Invoke(index);

        protected virtual void DoIndexTouchUp(Index index) => IndexTouchUp?.Invoke(index);


        /// <summary>The columns follow the data model; the count given here is not kept.</summary>
        public TableNode(Game game, int columnsCount) : this(game)
        {
        }
    }


    public enum WidgetState
    {
        Normal,
        Disabled,
        DISABLED,
        Enabled,
        Default,
        PositionUp,
        Active,
        Hover,
        Highlighted,
        Checked,
        Selected,
        Hidden,
        Up,
        Show
    }


    [Flags]
    public enum ColorOptions
    {
        None = 0,
        ColorTransform = 1
    }


    /// <summary>A one-line text editor.</summary>
    public class TextLineEditorNode : AbstractTextEditorNode<VisualLineCursor, GlyphLineProvider>
    {
        public TextLineEditorNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }
    }


    /// <summary>A text editor of several lines.</summary>
    public class TextBlockEditorNode : AbstractTextEditorNode<VisualBlockCursor, GlyphBlockProvider>
    {
        public TextBlockEditorNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }
    }


    public class TileNode : ContainerNode
    {
        public TileNode(Game game, int sortingLayer = 0) : base(game, sortingLayer)
        {
        }
    }

    /// <summary>Whether a button stays checked after a click (Toggle) or springs back (Momentary).</summary>
    public enum ToggleMode
    {
        Momentary,
        Toggle
    }
}
