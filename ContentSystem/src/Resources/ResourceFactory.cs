/*
 * Loads assets by path: the folder part selects a content node through the provider, which takes
 * one usage of it, and the file name is loaded from that node's manager. Plain Load and OpenStream
 * give that usage back at once, while the ownership overloads wrap value and node in a Resource
 * and hand it to an owner, whose disposal later releases the node.
 */
using System.IO;
using Monosyne.Components;
using XLog;

namespace ContentSystem.Resources
{
    public class ResourceFactory
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("ResourceFactory");

        protected readonly IContentProvider ContentProvider;


        public ResourceFactory(IContentProvider contentProvider)
        {
            ContentProvider = contentProvider;
        }


        public T Load<T>(string path)
        {
            ContentNode contentNode = GetContentNode(path);

            object value = contentNode.ContentManager.Load(typeof(T), Path.GetFileName(path));
            // Free rather than Dispose, so the node is never unloaded here and the returned value
            // is not tied to a usage.
            contentNode.Free();
            return (T)value;
        }


        public T Load<T>(string path, Scenes.IDisposableOwner owner)
        {
            Resource<T> resource = LoadResource<T>(path);
            if (resource != null)
            {
                owner.AddOwnership(resource);
                return resource.Value;
            }

            // LoadResource has already freed the node when the manager returned null.
            return default(T);
        }


        public T Load<T>(string path, GameComponent owner)
        {
            Resource<T> resource = LoadResource<T>(path);
            if (resource != null)
            {
                owner.AddOwnership(resource);
                return resource.Value;
            }

            return default(T);
        }


        public Stream OpenStream(string path)
        {
            ContentNode contentNode = GetContentNode(path);
            Stream stream = contentNode.ContentManager.OpenStream(Path.GetFileName(path));

            contentNode.Free();

            return stream;
        }


        internal Resource<T> LoadResource<T>(string path)
        {
            ContentNode contentNode = GetContentNode(path);
            object obj = null;
            try
            {
                obj = contentNode.ContentManager.Load(typeof(T), Path.GetFileName(path));
            }
            catch (System.Exception ex)
            {
                Log.Warn($"Exception with path: {path} and ContentManagerTag: {contentNode.ContentManager.Tag}", ex);
                throw;
            }

            // A null result gives the usage back at once; a non-null one keeps it until the
            // Resource is disposed.
            if (obj == null)
            {
                contentNode.Free();
                return null;
            }

            Resource<T> resource = new Resource<T>((T)obj, contentNode);
            return resource;
        }


        protected virtual ContentNode GetContentNode(string path)
        {
            // Example: "ui/menu/bg.png" requests node "ui/menu"; with the providers shown, an
            // unknown folder raises ContentException.
            ContentNode contentNode = ContentProvider.Get(PathUtils.GetFolderPath(path));
            return contentNode;
        }
    }
}
