/*
 * Turns either a view type or an explicit scene path into a created view. ResourceMetadataUtils
 * reads the scene resource attribute from a type and wraps its path in SceneMetadata. UiFactory
 * asks its injected resolver for that metadata, then hands the path to the base factory with
 * AbstractNode as the scene root type. The TryCreate overloads wrap the two Create overloads and
 * turn content exceptions into a false result.
 */
using System;
using System.Linq;
using System.Reflection;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Assets
{
    public static class ResourceMetadataUtils
    {
        /// <summary>
        /// Throws if the type has no scene resource attribute, rather than returning an empty path.
        /// </summary>
        public static SceneMetadata GetResourceMetadata(this Type t)
        {
            var attribute = t.GetSceneAttribute();
            // The null check is needed because GetSceneAttribute uses FirstOrDefault, which gives
            // null when no attribute matches.
            if (attribute == null)
                throw new InvalidOperationException(
                    $"Type \"{t.Name}\" has no {typeof(SceneResourceAttribute).Name} defined");
            return new SceneMetadata(attribute.GetPath(null));
        }

        public static SceneResourceAttribute GetSceneAttribute(this Type t)
        {
            Type attrType = typeof(SceneResourceAttribute);
            // Only the first matching attribute counts, including derived attribute types.
            return (SceneResourceAttribute) t.GetTypeInfo().GetCustomAttributes(attrType).FirstOrDefault(a =>
                attrType.GetTypeInfo().IsAssignableFrom(a.GetType().GetTypeInfo()));
        }

        public static string GetContentNodeKey(this string path)
        {
            // The key is the folder part of the path, so two scene paths in the same folder map to
            // the same key.
            return ContentSystem.PathUtils.GetFolderPath(path);
        }
    }

    public class UiFactory : UIFactoryBase, IUiFactory
    {
        private readonly IUiControlSceneMetadataResolver _uiControlSceneMetadataResolver;

        public UiFactory(SceneFactory sceneFactory, IUiControlResolver uiControlResolver,
            IUiControlSceneMetadataResolver uiControlSceneMetadataResolver) : base(sceneFactory, uiControlResolver)
        {
            _uiControlSceneMetadataResolver = uiControlSceneMetadataResolver;
        }

        /// <summary>
        /// The scene path comes from the type's metadata. Use the path overload for views without
        /// it.
        /// </summary>
        public TView Create<TView>(bool initialize = true) where TView : IContentView
        {
            var sceneMetadata = _uiControlSceneMetadataResolver.Resolve(typeof(TView));
            // Both Create overloads fix the scene's root node type to AbstractNode. They differ
            // only in where the path comes from.
            return base.Create<TView, AbstractNode>(sceneMetadata.Path, initialize);
        }

        public TView Create<TView>(string path, bool initialize = true) where TView : IContentView
        {
            return base.Create<TView, AbstractNode>(path, initialize);
        }

        /// <summary>
        /// Only content errors give false. Other failures, such as metadata or resolving errors,
        /// still propagate.
        /// </summary>
        public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView
        {
            try
            {
                view = Create<TView>(initialize);
                return true;
            }
            catch (ContentSystem.ContentException)
            {
                // The out parameter must be assigned on every path, so a failed create yields
                // default(TView), which is null when TView is a reference type.
                view = default(TView);
                return false;
            }
        }

        public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView
        {
            try
            {
                view = Create<TView>(path, initialize);
                return true;
            }
            catch (ContentSystem.ContentException)
            {
                view = default(TView);
                return false;
            }
        }
    }
}
