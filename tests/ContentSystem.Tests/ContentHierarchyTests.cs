/*
 * Builds a content hierarchy over a temporary folder tree. It checks that the provider finds
 * folders by slash-separated key and links each folder's content manager to its parent's. It also
 * checks that a folder counts as used while a handle to it is held, and that disposing the
 * provider runs the hierarchy's callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Monosyne.Content;
using Monosyne.Storage;
using Xunit;

namespace ContentSystem.Tests
{
    public class ContentHierarchyTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh folder, and Dispose deletes it with everything under it.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "content-" + Guid.NewGuid().ToString("N"));

        // Gives every folder of the tree a content manager of its own.
        private class FolderContentBuilder : IContentBuilder
        {
            public readonly List<string> Folders = new List<string>();

            public IHierarchicContentManager Build(IFileStorage storage, string rootPath)
            {
                // Records the root of each folder storage the hierarchy builder hands over, so the
                // test can count the folders.
                Folders.Add(storage.RootDirectory);
                return new ContentManagerNode(null) { Tag = storage.RootDirectory };
            }

            public IHierarchicContentManager BuildBinary(IFileStorage storage, string rootPath, string bipPath) => Build(storage, rootPath);
        }

        public ContentHierarchyTests()
        {
            // The tree is the root, ui, ui/hud and ui/popups, which makes the four folders the
            // builder is expected to be called for.
            Directory.CreateDirectory(Path.Combine(_root, "ui", "hud"));
            Directory.CreateDirectory(Path.Combine(_root, "ui", "popups"));
            File.WriteAllText(Path.Combine(_root, "ui", "hud", "scene.object"), "");
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        [Fact]
        public void Content_folders_are_found_by_key_and_held_while_used()
        {
            var builder = new FolderContentBuilder();
            var root = new ContentHierarchyBuilder(builder).Build(new DirectoryFileStorage(_root));
            var disposed = false;
            var provider = new ContentProvider(new ContentHierarchy(root, () => disposed = true));

            Assert.Equal(4, builder.Folders.Count);
            Assert.True(provider.Contains("ui/hud"));
            Assert.True(provider.Contains("ui/popups"));
            Assert.False(provider.Contains("ui/missing"));

            var hud = provider.Get("ui/hud");
            Assert.Equal("ui", hud.Parent.Key);
            Assert.Same(hud.Parent.ContentManager, hud.ContentManager.Parent);
            Assert.True(provider.IsUsed("ui/hud"));
            // Disposing the handle that Get returned releases the folder, so IsUsed turns false
            // again.
            hud.Dispose();
            Assert.False(provider.IsUsed("ui/hud"));

            Assert.Throws<ContentException>(() => provider.Get("ui/missing"));
            provider.Dispose();
            Assert.True(disposed);
        }
    }
}
