/*
 * Provides a room layout base control that keeps two registries: nodes that subclasses add by id
 * through RegisterNode, and view containers that are looked up by the runtime type of the view
 * they hold. RegisterView finds its placeholder among the registered nodes, so the placeholder id
 * must go through RegisterNode first. If it has not, GetNode logs a warning and the container is
 * built with a null placeholder. Each container starts with a null view of the registered type.
 * SetView, RemoveView, GetView and DeregisterView then find the first container whose current view
 * matches the requested type. Disposing the control disposes every container.
 */
using System;
using System.Collections.Generic;
using Monosyne.Components;
using System.Linq;
using Monosyne.Content;
using Monosyne.Scene.V3;
using XLog;
using BB.Assets;
using BB.Utils;
using BB.Logging;
using BB.Bingo.Common.Views;

namespace BB.Bingo.Room.Common.Layout
{
    internal abstract class BingoRoomLayoutViewBase : UiControl, IBingoRoomLayoutView
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("RoomLayoutView", LogCategory.Bingo);

        /// <summary>
        /// Filled only by RegisterNode, and Dictionary.Add throws if the same id is registered
        /// twice.
        /// </summary>
        private readonly Dictionary<string, AbstractNode> _registeredNodesMap = new Dictionary<string, AbstractNode>();
        /// <summary>
        /// Lookups take the first match in list order, so registration order decides which
        /// container wins when two views share an interface.
        /// </summary>
        private readonly List<ViewContainer> _registeredViewsContainers = new List<ViewContainer>();

        protected BingoRoomLayoutViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        public abstract SpriteNode BackgroundSpriteExt { get; }

        public abstract ContainerNode OverRoomPlaceholder { get; }
        
        public abstract ContainerNode OverRoomMidPlaceholder { get; }

        public abstract ContainerNode UnderRoomPlaceholder { get; }

        /// <summary>
        /// Only the view containers are disposed here; the registered node map is left as it is.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            _registeredViewsContainers.ForEach(c => c.Dispose());
            _registeredViewsContainers.Clear();
        }

        /// <summary>
        /// Returns null both when the id is unknown and when the node exists but is not a T, and
        /// logs the same warning in either case.
        /// </summary>
        public T GetNode<T>(string id) where T : AbstractNode
        {
            if (_registeredNodesMap.TryGetValue(id, out var node))
            {
                if (node is T typedNode)
                {
                    return typedNode;
                }
            }

            Log.Warn($"Node [{id}] with type [{typeof(T)} hasn't been registered as active by [{GetType()}]']");
            return default;
        }

        /// <summary>
        /// Each registered TNullView is itself a TView, so a container that still holds its null
        /// view also matches here and is returned instead of throwing.
        /// </summary>
        public TView GetView<TView>() where TView : class, IContentView
        {
            var view = _registeredViewsContainers
                       .Select(u => u.View)
                       .OfType<TView>()
                       .FirstOrDefault();

            if (view != null)
                return view;

            throw new InvalidOperationException($"View with type [{typeof(TView)}] hasn't been registered.");
        }

        public bool TryGetView<TView>(out TView view) where TView : class, IContentView
        {
            view = _registeredViewsContainers
                   .Select(u => u.View)
                   .OfType<TView>()
                   .FirstOrDefault();

            return view != null;
        }

        /// <summary>
        /// Matching uses the container's current view, so TView must be a type that the view
        /// already in the container implements.
        /// </summary>
        public void SetView<TView>(TView view) where TView : IContentView
        {
            if (TryFindContainerByViewType<TView>(out var container))
            {
                container.SetView(view);
                return;
            }

            throw new InvalidOperationException($"View with [{typeof(TView)}] hasn't been registered.");
        }

        public void RemoveView<TView>(TView view) where TView : IContentView
        {
            if (TryFindContainerByViewType<TView>(out var container))
            {
                container.RemoveView(view);
                return;
            }

            throw new InvalidOperationException($"View with type [{typeof(TView)}] hasn't been set.");
        }

        /// <summary>
        /// A second registration for the same TView is logged and ignored, and the first container
        /// is kept.
        /// </summary>
        public void RegisterView<TView, TNullView>(string placeholderId)
            where TView : IContentView
            where TNullView : NullContentViewBase, TView, new()
        {
            if (TryFindContainerByViewType<TView>(out var existContainer))
            {
                Log.Warn($"Attempt to register [{typeof(TView)}] twice has been detected.");
                return;
            }

            var placeholderContainer = GetNode<ContainerNode>(placeholderId);
            var nullView = new TNullView();
            // The null view gets a fresh empty ContainerNode as its content, so it has a node even
            // though nothing is loaded.
            nullView.SetContent(new ContainerNode(Game, 0));
            var custContainer = new ViewContainer(placeholderContainer, nullView);

            _registeredViewsContainers.Add(custContainer);
        }

        /// <summary>
        /// TView has no constraint here, so any type can be passed, and a type that matches no
        /// container only produces a warning.
        /// </summary>
        public void DeregisterView<TView>()
        {
            if (TryFindContainerByViewType<TView>(out var container))
            {
                _registeredViewsContainers.Remove(container);
                container.Dispose();
                return;
            }

            Log.Warn($"Attempt to deregister of unregistered [{typeof(TView)}] has been detected.");
        }

        public void Hide()
        {
            // Only the root content's visibility changes; the individually registered nodes keep
            // their own Visible flags.
            Content.Visible = false;
        }

        public void Show()
        {
            Content.Visible = true;
        }

        /// <summary>
        /// Placeholder ids used by RegisterView must be added here beforehand.
        /// </summary>
        protected void RegisterNode(string id, AbstractNode node)
        {
            _registeredNodesMap.Add(id, node);
        }

        private bool TryFindContainerByViewType<TView>(out ViewContainer container)
        {
            container = _registeredViewsContainers
                        .FirstOrDefault(u => u.View is TView);

            return container != null;
        }

        /// <summary>
        /// Sets the same Visible value on every registered node at once.
        /// </summary>
        private void SetContentVisibility(bool state)
        {
            _registeredNodesMap
                .Values
                .ForEach(n => n.Visible = state);
        }
    }
}
