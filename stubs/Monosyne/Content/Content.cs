// Stand-in for the Monosyne game engine: content managers. Scenes load as empty nodes; textures, fonts and sounds are not read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Monosyne.Resource.Package;
using Monosyne.Storage;

namespace Monosyne.Content
{
    /// <summary>Loads content by name from a storage.</summary>
    public interface IContentManager : IDisposable
    {
        string Tag { get; set; }

        T Load<T>(string name);

        object Load(Type type, string name);

        Stream OpenStream(string name);

        void UnLoad();
    }


    /// <summary>A content manager in a tree: what it lacks is looked up in its parent.</summary>
    public interface IHierarchicContentManager : IContentManager
    {
        IHierarchicContentManager Parent { get; set; }

        IReadOnlyList<IHierarchicContentManager> Children { get; }

        void UnloadHierarchy();
    }


    /// <summary>
    /// Content of a storage. A scene node type loads as a new empty placeholder node of that type (a ContainerNode
    /// for a base type) with the resource name as its id, a font as a blank placeholder font (a TrueType glyph map
    /// without glyphs); streams are opened from the storage; other content is not read.
    /// </summary>
    public class ContentManager : IContentManager
    {
        private readonly Game _game;
        private readonly Dictionary<string, object> _loaded = new Dictionary<string, object>();


        public ContentManager(Game game, IFileStorage storage)
        {
            _game = game;
            Storage = storage;
        }


        public string Tag { get; set; }

        public IFileStorage Storage { get; }

        public T Load<T>(string name) => (T) Load(typeof(T), name);


        public object Load(Type type, string name)
        {
            // A text field of a blank placeholder scene names no font; the blank placeholder font answers it.
            if (name == null)
            {
                return CreateContent(type, null);
            }

            if (_loaded.TryGetValue(name, out object loaded) && type.IsInstanceOfType(loaded))
            {
                return loaded;
            }

            object content = CreateContent(type, name);
            if (content != null)
            {
                _loaded[name] = content;
            }

            return content;
        }


        public virtual Stream OpenStream(string name) => Storage?.OpenStream(name);

        public void UnLoad() => _loaded.Clear();

        public void Dispose() => UnLoad();


        private object CreateContent(Type type, string name)
        {
            if (typeof(Glyph.AbstractGlyphMap).IsAssignableFrom(type) && type.IsAssignableFrom(typeof(Glyph.TtfGlyphMap)))
            {
                return new Glyph.TtfGlyphMap();
            }

            return typeof(Components.GameComponent).IsAssignableFrom(type)
                ? Scene.V3.AbstractNode.CreatePlaceholder(type, _game, Path.GetFileNameWithoutExtension(name))
                : null;
        }
    }


    /// <summary>A content manager in a tree; it loads through its own manager.</summary>
    public class HierarchicContentManager : IHierarchicContentManager
    {
        private readonly IContentManager _contentManager;
        private readonly List<IHierarchicContentManager> _children = new List<IHierarchicContentManager>();
        private IHierarchicContentManager _parent;


        public HierarchicContentManager(IHierarchicContentManager parent, IContentManager contentManager)
        {
            _contentManager = contentManager;
            Parent = parent;
        }


        public string Tag { get; set; }

        public IReadOnlyList<IHierarchicContentManager> Children => _children;


        public IHierarchicContentManager Parent
        {
            get => _parent;
            set
            {
                (_parent as HierarchicContentManager)?._children.Remove(this);
                _parent = value;
                (_parent as HierarchicContentManager)?._children.Add(this);
            }
        }


        public T Load<T>(string name) => (T) Load(typeof(T), name);

        public object Load(Type type, string name) => _contentManager?.Load(type, name) ?? _parent?.Load(type, name);

        public Stream OpenStream(string name) => _contentManager?.OpenStream(name) ?? _parent?.OpenStream(name);

        public void UnLoad() => _contentManager?.UnLoad();


        public void UnloadHierarchy()
        {
            foreach (IHierarchicContentManager child in _children.ToList())
            {
                child.UnloadHierarchy();
            }

            UnLoad();
        }


        public void Dispose()
        {
            Parent = null;
            _contentManager?.Dispose();
        }
    }


    /// <summary>A node of the content tree with no content of its own: loads go to its parent.</summary>
    public class ContentManagerNode : HierarchicContentManager
    {
        public ContentManagerNode(IHierarchicContentManager parent) : base(parent, null)
        {
        }
    }


    public class Image
    {
        public static event Action<string> ImageLoaded;

        internal static void RaiseImageLoaded(string name) => ImageLoaded?.Invoke(name);
    }


    public enum OperationCode
    {
        Success,
        Failed,
        Cancelled
    }
}
