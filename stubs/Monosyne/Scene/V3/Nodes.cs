// Stand-in for the Monosyne game engine: the scene tree (nodes keep parent, children, id, visibility, bounds, components).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Fsm;
using Monosyne.Graphics;
using Monosyne.Models;

namespace Monosyne.Scene.V3
{
    /// <summary>
    /// A node of the scene tree. It keeps its parent and children, an id, visibility, bounds, a
    /// transform, the disposables it owns, and passes updates and events down to its children.
    /// Drawing does nothing.
    /// </summary>
    public class AbstractNode : GameComponent, IEventListener
    {
        public static readonly AbstractModel[] EmptyModelCollection = new AbstractModel[0];

        private readonly List<AbstractNode> _children = new List<AbstractNode>();
        private readonly List<object> _components = new List<object>();
        private AbstractNode _parent;


        public AbstractNode(Game game) : base(game)
        {
        }


        /// <summary>Raised when a child node is added.</summary>
        public event Action<AbstractNode> ComponentAdded;

        /// <summary>Raised when a child node is taken out, with how it was removed.</summary>
        public event Action<AbstractNode, ComponentRemoveMode> ComponentRemoved;

        public event Action<GameComponent> VisibleChanged;


        public AbstractNode Parent
        {
            get => _parent;
            set
            {
                if (ReferenceEquals(_parent, value))
                {
                    return;
                }

                _parent?.RemoveChild(this, ComponentRemoveMode.Detach);
                value?.AddChild(this);
            }
        }


        public AbstractNode Root => _parent == null ? this : _parent.Root;

        public IReadOnlyList<AbstractNode> Children => _children;

        public SortedNodes SortedChildren => new SortedNodes(_children.OrderBy(c => c.DrawOrder).ToList());

        private Rectangle _boundingRect;

        /// <summary>By reference, so callers can pass it on with in/ref.</summary>
        public ref Rectangle BoundingRect => ref _boundingRect;

        public Rectangle Rect => BoundingRect;

        public Size Size => BoundingRect.Size();

        public TransformModel ParentTransformModel { get; set; }

        public bool BlockEvents { get; set; }


        public RenderSupport RenderSupport => Game?.RenderSupport;

        public RenderOrder RenderOrder { get; set; }

        public DirtyState DirtyState { get; set; }

        public List<AbstractEventFilter> EventFilters { get; } = new List<AbstractEventFilter>();

        /// <summary>The child nodes taking part in updates.</summary>
        public ActiveComponentCollection ActiveComponents => new ActiveComponentCollection(_children);


        public override bool Visible
        {
            get => base.Visible;
            set
            {
                if (base.Visible != value)
                {
                    base.Visible = value;
                    VisibleChanged?.Invoke(this);
                }
            }
        }


        public virtual void AddChild(AbstractNode child)
        {
            if (child == null)
            {
                throw new ArgumentNullException(nameof(child));
            }

            if (ReferenceEquals(child._parent, this))
            {
                return;
            }

            child._parent?.RemoveChild(child, ComponentRemoveMode.Detach);
            _children.Add(child);
            child._parent = this;
            child.OnParentChanged();
            OnChildAdded(child);
            ComponentAdded?.Invoke(child);
        }


        public void AddChild(AbstractNode child, int drawOrder)
        {
            child.DrawOrder = drawOrder;
            AddChild(child);
        }


        public void InsertChild(int index, AbstractNode child)
        {
            AddChild(child);
            _children.Remove(child);
            _children.Insert(global::System.Math.Min(index, _children.Count), child);
        }


        public bool RemoveChild(AbstractNode child) => RemoveChild(child, ComponentRemoveMode.Detach);


        /// <summary>Takes the child out of the tree; modes that dispose also dispose it.</summary>
        public virtual bool RemoveChild(AbstractNode child, ComponentRemoveMode mode)
        {
            if (child == null || !_children.Remove(child))
            {
                return false;
            }

            child._parent = null;
            child.OnParentChanged();
            OnChildRemoved(child, mode);
            ComponentRemoved?.Invoke(child, mode);
            if (mode.Disposes())
            {
                child.Dispose();
            }

            return true;
        }


        public void RemoveAllChildren() => RemoveAllChildren(ComponentRemoveMode.Detach);


        public void RemoveAllChildren(ComponentRemoveMode mode)
        {
            foreach (AbstractNode child in _children.ToList())
            {
                RemoveChild(child, mode);
            }
        }


        /// <summary>Removes every child but the given ones.</summary>
        public void RemoveExclusions(IEnumerable<AbstractNode> exclusions)
        {
            var keep = new HashSet<AbstractNode>(exclusions);
            foreach (AbstractNode child in _children.ToList())
            {
                if (!keep.Contains(child))
                {
                    RemoveChild(child);
                }
            }
        }


        public void RemoveExclusions(params AbstractNode[] exclusions) => RemoveExclusions((IEnumerable<AbstractNode>) exclusions);


        public IDisposable RemoveFromParent() => RemoveFromParent(ComponentRemoveMode.Detach);


        /// <summary>Takes the node out of its parent; disposing the result puts it back where it was, if it has no parent then and is not disposed.</summary>
        public IDisposable RemoveFromParent(ComponentRemoveMode mode)
        {
            AbstractNode parent = _parent;
            if (parent == null)
            {
                return new Monosyne.Utils.DisposableSource(() => { });
            }

            int index = parent._children.IndexOf(this);
            parent.RemoveChild(this, mode);
            return new Monosyne.Utils.DisposableSource(() =>
            {
                if (_parent == null && !IsDisposed && !parent.IsDisposed)
                {
                    parent.InsertChild(index, this);
                }
            });
        }


        /// <summary>All nodes below this one, depth first, in child order.</summary>
        public IEnumerable<AbstractNode> Descendants()
        {
            foreach (AbstractNode child in _children.ToList())
            {
                yield return child;
                foreach (AbstractNode descendant in child.Descendants())
                {
                    yield return descendant;
                }
            }
        }


        private IEnumerable<AbstractNode> SelfAndDescendants() => new[] { this }.Concat(Descendants());


        /// <summary>The first node with the id in this subtree (this node included) that is a <typeparamref name="T"/>, or null.</summary>
        public T FindById<T>(string id) where T : class
        {
            return SelfAndDescendants().Where(n => n.Id == id).OfType<T>().FirstOrDefault() ?? AddPlaceholder<T>(id);
        }


        /// <summary>The first node with the id in this subtree (this node included), or null.</summary>
        public AbstractNode FindById(string id) => FindById<AbstractNode>(id);

        /// <summary>The node with the id in this subtree, or null.</summary>
        public AbstractNode this[string id] => FindById(id);


        public List<T> FindAllById<T>(string id) where T : class
        {
            List<T> found = SelfAndDescendants().Where(n => n.Id == id).OfType<T>().ToList();
            T placeholder = found.Count == 0 ? AddPlaceholder<T>(id) : null;
            return placeholder == null ? found : new List<T> { placeholder };
        }


        public T[] FindByType<T>() where T : class
        {
            T[] found = SelfAndDescendants().OfType<T>().ToArray();
            T placeholder = found.Length == 0 ? AddPlaceholder<T>(typeof(T).Name) : null;
            return placeholder == null ? found : new[] { placeholder };
        }


        /// <summary>Breadth-first search for a node with the id that is a <typeparamref name="T"/>.</summary>
        public T BfSearch<T>(string id) where T : class
        {
            var queue = new Queue<AbstractNode>();
            queue.Enqueue(this);
            while (queue.Count > 0)
            {
                AbstractNode node = queue.Dequeue();
                if (node.Id == id && node is T found)
                {
                    return found;
                }

                foreach (AbstractNode child in node._children)
                {
                    queue.Enqueue(child);
                }
            }

            return AddPlaceholder<T>(id);
        }


        public void AddComponent(object component)
        {
            _components.Add(component);
        }


        public void RemoveComponent(object component)
        {
            _components.Remove(component);
        }


        public T GetComponent<T>() where T : class => _components.OfType<T>().FirstOrDefault();

        public bool HasComponent<T>() where T : class => _components.OfType<T>().Any();


        public Vector2D CalculateLocalToWorld(Vector2D local)
        {
            Vector2D world = local;
            for (AbstractNode node = this; node != null; node = node._parent)
            {
                world = node.TransformModel.LocalToParent(world);
            }

            return world;
        }


        public Vector2D CalculateWorldToLocal(Vector2D world)
        {
            var chain = new List<AbstractNode>();
            for (AbstractNode node = this; node != null; node = node._parent)
            {
                chain.Add(node);
            }

            Vector2D local = world;
            for (int i = chain.Count - 1; i >= 0; i--)
            {
                local = chain[i].TransformModel.ParentToLocal(local);
            }

            return local;
        }


        public Vector2D CalculateLocalToWorld() => CalculateLocalToWorld(Vector2D.Zero);


        public virtual bool IsInPoint(Vector2D worldPoint)
        {
            Vector2D local = CalculateWorldToLocal(worldPoint);
            return Visible && BoundingRect.Contains(local);
        }


        /// <summary>Whether the world point falls in the given rectangle of this node's space.</summary>
        public bool IsInPoint(Vector2D worldPoint, Rectangle localRectangle) => localRectangle.Contains(CalculateWorldToLocal(worldPoint));


        public Rectangle CalculateBounds() => BoundingRect;

        public Rectangle CalculateBounds(Monosyne.Utils.Tweeners.BoundsCalculateOption option) => BoundingRect;

        public Size GetSize() => BoundingRect.Size();


        /// <summary>Restarts the state machines of the control nodes in this subtree (this node included).</summary>
        public void RestartStateMachine()
        {
            foreach (ControlNode control in FindByType<ControlNode>())
            {
                control.StateMachine.Restart();
            }
        }

        /// <summary>Works out the node's world transform from its ancestors' and returns the model.</summary>
        public TransformModel CalculateTransformModel()
        {
            TransformModel parent = _parent?.CalculateTransformModel();
            TransformModel.CalculateWorldParams(parent);
            return TransformModel;
        }

        public virtual void CalculateModels()
        {
        }


        /// <summary>Hands the event to the node's filters, then to the node and its children.</summary>
        public virtual void SendEvent(Event @event)
        {
            foreach (AbstractEventFilter filter in EventFilters.ToList())
            {
                if (filter.Active && filter.FilterEvent(this, @event))
                {
                    return;
                }
            }

            DispatchEvent(@event);
        }


        public virtual void DispatchEvent(Event @event)
        {
            if (BlockEvents)
            {
                return;
            }

            foreach (AbstractNode child in _children.ToList())
            {
                if (@event.IsAccepted)
                {
                    break;
                }

                child.SendEvent(@event);
            }
        }


        public override void Update(GameTime gameTime)
        {
            Update(gameTime, ParentTransformModel, EmptyModelCollection);
        }


        public virtual void Update(GameTime gameTime, TransformModel parentTransformModel, params AbstractModel[] models)
        {
            if (!Active)
            {
                return;
            }

            TransformModel.CalculateWorldParams(parentTransformModel);
            foreach (AbstractNode child in _children.ToList())
            {
                child.Update(gameTime, TransformModel, models);
            }
        }


        public virtual void Draw(RenderContext renderContext)
        {
        }


        protected virtual void OnChildAdded(AbstractNode child)
        {
        }


        protected virtual void OnChildRemoved(AbstractNode child, ComponentRemoveMode mode)
        {
        }


        protected virtual void OnParentChanged()
        {
            if (_parent != null && !IsInitialized)
            {
                Initialize();
            }
        }


        /// <summary>
        /// Whether the node is a blank placeholder of missing art: a node the content loader made, or one such a node
        /// made for a lookup. A placeholder answers a looked-up id it lacks with a new empty placeholder child of the
        /// asked type under that id; other nodes answer null.
        /// </summary>
        public bool IsPlaceholder { get; internal set; }


        /// <summary>
        /// A new empty placeholder node of the type with the id: a ContainerNode for a base type (GameComponent,
        /// AbstractNode), else the node type itself when it is made from the game alone; null for other types.
        /// </summary>
        internal static AbstractNode CreatePlaceholder(Type type, Game game, string id)
        {
            AbstractNode node = null;
            if (type.IsAssignableFrom(typeof(ContainerNode)))
            {
                node = new ContainerNode(game);
            }
            else if (typeof(AbstractNode).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // A constructor that takes the game first, preferably with nothing more but optional parameters; other
                // parameters (a SoundNode's content manager) are left empty.
                ConstructorInfo constructor = type.GetConstructors().Where(c => c.GetParameters().Length > 0 && c.GetParameters()[0].ParameterType == typeof(Game))
                    .OrderBy(c => c.GetParameters().Skip(1).Count(p => !p.IsOptional)).FirstOrDefault();
                node = (AbstractNode) constructor?.Invoke(new object[] { game }.Concat(constructor.GetParameters().Skip(1).Select(p => p.IsOptional ? p.DefaultValue
                    : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)).ToArray());
            }
            else if (type.IsAbstract || type.IsInterface)
            {
                // An abstract node type or a node interface (AbstractButtonNode, IControlComponentHolder): the first
                // of the stand-in's node classes of that kind, by name, that is made from the game alone.
                node = typeof(AbstractNode).Assembly.GetTypes()
                    .Where(t => typeof(AbstractNode).IsAssignableFrom(t) && type.IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                    .OrderBy(t => t.FullName, StringComparer.Ordinal)
                    .Select(t => CreatePlaceholder(t, game, id)).FirstOrDefault(n => n != null);
            }

            if (node != null)
            {
                node.Id = id;
                node.IsPlaceholder = true;
                // A placeholder layout element lays out a blank content node of its own.
                (node as Layout.BoundsLayoutElementNode)?.SetContentAsChild(new ContainerNode(game) { Id = "content", IsPlaceholder = true });
                if (node is ControlNode control)
                {
                    control.StateMachine.IsPlaceholder = true;
                }
            }

            return node;
        }


        /// <summary>
        /// An id that ends in a number is answered only when that number has one digit (0-9), so a view that probes
        /// numbered nodes (tier_N, control_N) up to the first missing one stops after at most ten.
        /// </summary>
        private T AddPlaceholder<T>(string id) where T : class
        {
            if (!IsPlaceholder || id == null || id.Length - id.TrimEnd("0123456789".ToCharArray()).Length > 1
                || !(CreatePlaceholder(typeof(T), Game, id) is T found))
            {
                return null;
            }

            AddChild((AbstractNode) (object) found);
            return found;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _parent?.RemoveChild(this, ComponentRemoveMode.Detach);
                foreach (AbstractNode child in _children.ToList())
                {
                    child.Dispose();
                }

                _children.Clear();
            }

            base.Dispose(disposing);
        }
    }


    /// <summary>A plain node that groups children.</summary>
    public class ContainerNode : AbstractNode
    {
        public ContainerNode(Game game) : base(game)
        {
        }


        public ContainerNode(Game game, int sortingLayer) : base(game)
        {
            DrawOrder = sortingLayer;
        }


        public ContainerNode(Game game, DrawMode.Flags drawMode) : base(game)
        {
        }

        public ContainerNode(Game game, TransformModel transformModel) : base(game)
        {
            TransformModel = transformModel;
        }


        public ContainerNode(Game game, RenderAlignmentMode alignmentMode) : base(game)
        {
        }

    }


    /// <summary>
    /// A node with a state machine, named actions and its own frame pulse, which pulses on each update.
    /// </summary>
    public class ControlNode : ContainerNode, Monosyne.Scene.Components.IControlComponentHolder
    {
        private readonly FramePulse _framePulse = new FramePulse();


        public ControlNode(Game game) : base(game)
        {
            StateMachine = new StateMachine(_framePulse);
        }


        public ControlNode(Game game, int sortingLayer) : this(game)
        {
            DrawOrder = sortingLayer;
        }


        public ControlNode(Game game, RenderOrder renderOrder) : this(game)
        {
            RenderOrder = renderOrder;
        }


        public IFramePulse FramePulse => _framePulse;

        public StateMachine StateMachine { get; }

        /// <summary>The node's named actions (its animations).</summary>
        public Dictionary<string, AbstractAction> Actions { get; } = new Dictionary<string, AbstractAction>();

        public IDictionary<string, AbstractAction> ActionsCollection => Actions;

        public ControlNode CurrentControl => this;

        public Task SendEventAsync(string name) => StateMachine.SendEventAsync(name);


        public override void Update(GameTime gameTime, TransformModel parentTransformModel, params AbstractModel[] models)
        {
            if (!Active)
            {
                return;
            }

            float elapsed = (float) gameTime.ElapsedTime.TotalMilliseconds;
            _framePulse.Pulsate(elapsed);
            base.Update(gameTime, parentTransformModel, models);
        }


        /// <summary>The container with the id in this subtree (a control's placeholders), or null.</summary>
        public new ContainerNode this[string id] => FindById<ContainerNode>(id);
    }


    public static class ElementVerification
    {
        /// <summary>The element itself; an exception naming it when it is null (a scene element that was not found).</summary>
        public static T VerifyElementNotNull<T>(this T element, string name)
        {
            if (element == null)
            {
                throw new InvalidOperationException($"Element '{name}' of type {typeof(T).Name} not found.");
            }

            return element;
        }

        /// <summary>The elements themselves; an exception naming them when there are none.</summary>
        public static TElements VerifyElementsNotNullOrEmpty<TElements>(this TElements elements, string name) where TElements : System.Collections.IEnumerable
        {
            if (elements == null || !elements.GetEnumerator().MoveNext())
            {
                throw new InvalidOperationException($"Elements '{name}' of type {typeof(TElements).Name} not found.");
            }

            return elements;
        }
    }


    /// <summary>A view of a node's active children.</summary>
    public class ActiveComponentCollection
    {
        public ActiveComponentCollection(IReadOnlyList<AbstractNode> collection)
        {
            Collection = collection;
        }


        public IReadOnlyList<AbstractNode> Collection { get; }
    }


    /// <summary>Passes events on to the tree under the root it was made with.</summary>
    public class EventPropagator
    {
        public EventPropagator(AbstractNode root)
        {
            Root = root;
        }


        public AbstractNode Root { get; }

        public void SendEvent(Event @event) => Root.SendEvent(@event);
    }


    /// <summary>Whether a node is drawn before (below) or after (above) its siblings.</summary>
    public enum RenderOrder
    {
        Below,
        Above
    }
}
