/*
 * Runs a common info page: it attaches a remote-loading resource node to each indexed
 * "big_win_placeholder{n}" container and offers three ways to place icon paths on those nodes. It
 * also switches a big-win description control and a collection-items control between named states.
 * The node array keeps the order found at construction, and the icon setters index into it
 * directly, so a computed index outside the placeholder count throws.
 */
using System;
using System.Linq;

using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

using ContentSystem.Scenes;

using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages
{
    internal class CommonInfoPage : UiControl, ICommonInfoPage, IDisposableOwner
    {
        private readonly RemoteResourceNode<RemoteResourceContentView>[] _remoteResourceNodes;
        private readonly IControlComponentHolder _control;
        private readonly IControlComponentHolder _collectionItemsStates;

        public CommonInfoPage(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager)
        {
            _remoteResourceNodes = _rootNode.FindByIndexFormat<ContainerNode>("big_win_placeholder{0}").Select(p => CreateRemoteResourceNode(p, remoteResourceLoader)).ToArray();
            _control = rootNode.FindById<IControlComponentHolder>("bigwin_cont");
            _collectionItemsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("collection_items");
        }

        public new void Activate() { }
        public new void Deactivate() { }
        /// <summary>
        /// The state name is built from the id; for example, typeId 2 selects "bigwin_2".
        /// </summary>
        public void SetBigWinTypeDescription(int typeId) => _control.ToStateSafe($"bigwin_{typeId}");

        public void SetBigWinIconPath(int index, string path)
        {
            // Indices are mirrored against the array: with 4 nodes, index 0 maps to node 3 and
            // index 3 to node 0.
            var mirroredIndex = _remoteResourceNodes.Length - index - 1;
            var node = _remoteResourceNodes[mirroredIndex];
            node.Path = path;
        }

        public void SetSingleBigWinIconPath(string path)
        {
            var node = _remoteResourceNodes[0];
            node.Path = path;
        }

        public void SetDoubleBigWinIconsPaths(string firstPath, string secondPath)
        {
            // With 3 nodes, the first path goes to node ceil(1.5) = 2 and the second to node 1.
            // With 4 nodes, they go to nodes 2 and 1. With a single node, the computed index 1 is
            // out of range.
            var firstPathIndex = (int) Math.Ceiling(_remoteResourceNodes.Length / 2f);
            var secondPathIndex = firstPathIndex - 1;

            var firstNode = _remoteResourceNodes[firstPathIndex];
            var secondNode = _remoteResourceNodes[secondPathIndex];

            firstNode.Path = firstPath;
            secondNode.Path = secondPath;
        }

        public void ShowCollectionCardsInformation() => _collectionItemsStates.ToState("shadowcard");
        public void ShowCollectionPuzzleInformation() => _collectionItemsStates.ToState("puzzle");

        private static RemoteResourceNode<RemoteResourceContentView> CreateRemoteResourceNode(ContainerNode placeholder, IRemoteResourceLoader loader)
        {
            // The node takes the placeholder's bounding rect and is added as its child, so its
            // loaded content occupies the placeholder's area.
            var node = new RemoteResourceNode<RemoteResourceContentView>(placeholder.Game, loader, true);
            node.BoundingRect = placeholder.BoundingRect;

            placeholder.AddChild(node);

            return node;
        }
    }
}
